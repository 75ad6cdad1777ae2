/*
 * Holds one account as a pair of strings: an email address and a name.
 */
namespace Solsalor.Data.Mac.Outlook
{
    public class Account
    {
        public string Account_EmailAddress { get; set; }
        public string Account_Name { get; set; }
    }
}
