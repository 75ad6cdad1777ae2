/*
 * Data holder with one settable email address string property.
 */
namespace Solsalor.Data.Mac
{
    public class AccountsMail
    {
        public AccountsMail()
        {
        }

        public string Account_EmailAddress { get; set; } 
    }
}
