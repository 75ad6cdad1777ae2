/*
 * Outlook account name with its email addresses; the constructor starts the list empty rather than
 * null.
 */
using System.Collections.Generic;

namespace Solsalor.Core.Models
{
    public class OutlookAccount
    {
        public OutlookAccount()
        {
            EmailAdresses = new List<string>();
        }

        public string Name { get; set; }
        public List<string> EmailAdresses{ get; set; }
    }
}
