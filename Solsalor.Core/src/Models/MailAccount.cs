/*
 * A mail account with address, activation code, ID and user name; ToString shows the address.
 */
namespace Solsalor.Core.Models
{
    public class MailAccount
    {
        public string EMail { get; set; }
        public string ActivationCode { get; set; }
        public string Id { get; set; }
        public string UserName{ get; set; }
        public override string ToString()
        {
            return EMail;
        }
    }
}
