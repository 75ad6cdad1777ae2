/*
 * Application settings whose defaults are set in the constructor; the server URLs depend on
 * whether App.IsMelvalinApp is true when an instance is created.
 */
using System.Collections.Generic;

namespace Solsalor.Core.Models
{
    public class SolsalorSettings
    {
        /// <summary>
        /// Defaults are diagnosis off, LogLevel 4 and SyncTimer 120; OutlookSignatures stays null
        /// until it is set.
        /// </summary>
        public SolsalorSettings()
        {
            Daignosis = false;
            LogLevel = 4;
            SyncTimer = 120;
            // Picks one of two API and base URL pairs; both setters can still replace them
            // afterwards.
            if (App.IsMelvalinApp)
            {
                ApiUrl = "https://signatures.partner.example/api/easysync/v2";
                BaseUrl = "https://signatures.partner.example/";
            }
            else
            {
                ApiUrl = "https://app.vendor.example/api/easysync/v2";
                BaseUrl = "https://www.app.vendor.example/";
            }
        }
        public string ApiUrl { get; set; }
        public bool Daignosis { get; set; }
        public int LogLevel { get; set; }
        public string BaseUrl { get; set; }
        public int SyncTimer { get; set; }
        public string OutlookMailAdresses { get; set; }
        public string AppleMailAdresses { get; set; }
        public bool IgnoreICloud { get; set; }
        public List<Signature> OutlookSignatures { get; set; }
    }
}
