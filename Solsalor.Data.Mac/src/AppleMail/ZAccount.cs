/*
 * Holds one account record; ZPARENTACCOUNT is nullable, so a record may have no parent set.
 */
namespace Solsalor.Data.Mac.AppleMail
{
    public class ZAccount
    {
        public string ZUSERNAME { get; set; }
        public int Z_PK { get; set; }
        public int? ZPARENTACCOUNT { get; set; }
        public string ZIDENTIFIER { get; set; }
    }
}
