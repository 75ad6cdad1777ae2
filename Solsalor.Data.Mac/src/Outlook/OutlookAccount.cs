/*
 * Groups one account name with its email addresses; the constructor starts the list empty instead
 * of null.
 */
using System.Collections.Generic;

namespace Solsalor.Data.Mac.Outlook
{
    public class OutlookAccount
    {
        public OutlookAccount()
        {
            EmailAdresses = new List<string>();
        }
        public string Name { get; set; }
        public List<string> EmailAdresses { get; set; }
    }


}
