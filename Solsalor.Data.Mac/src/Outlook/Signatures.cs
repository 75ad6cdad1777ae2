/*
 * Holds one string property, PathToDataFile; the constructor sets nothing, so it starts null.
 */
namespace Solsalor.Data.Mac.Outlook
{
    public class Signatures
    {
        public Signatures()
        {
        }
        public string PathToDataFile { get; set; }
    }
}
