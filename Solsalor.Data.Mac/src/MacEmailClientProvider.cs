/*
 * Supplies the Mac email clients and maps client keys to display names. On first request the
 * provider builds one list holding an Apple Mail and an Outlook API object, keeps it, and hands
 * that same list back on later calls. Lookup by id searches this list. The Outlook-email and
 * admin-email methods instead build a fresh API object per call from the same injected services,
 * leaving the cached list untouched.
 */
using System.Collections.Generic;
using System.Linq;
using Solsalor.Core.Helper;
using Solsalor.Core.Interfaces;
using Solsalor.Data.Mac.Interfaces;

namespace Solsalor.Data.Mac
{
    public class MacEmailClientProvider : IEmailClientProvider
    {
        /// <summary>
        /// Null until GetEmailClients first runs, then reused for every later call.
        /// </summary>
        private List<IEmailClient> emailClients;
        private readonly IAppleScripter appleScripter;
        private readonly IAppContext appContext;
        private readonly Dictionary<string, string> emailProvider;
        private readonly IAlertHelper alertHelper;
        private readonly IHelperService helperService;
        private readonly IAppSettingsManager appSettingsManager;
        private readonly ILanguageHelper languageHelper;

        public MacEmailClientProvider(IAppleScripter appleScripter, IAlertHelper alertHelper, IAppContext appContext, IHelperService helperService, IAppSettingsManager appSettingsManager, ILanguageHelper languageHelper)
        {
            this.appSettingsManager = appSettingsManager;
            this.languageHelper = languageHelper;
            this.helperService = helperService;
            this.alertHelper = alertHelper;
            this.appContext = appContext;
            this.appleScripter = appleScripter;

            emailProvider = new Dictionary<string, string>();
            emailProvider.Add("AppleMail", "Mail (Mac)");
            emailProvider.Add("MacOutlook", "Outlook (Mac)");
        }

        /// <summary>
        /// Hands out the live dictionary, so changes made by callers persist here.
        /// </summary>
        public Dictionary<string, string> EmailProvider
        {
            get { return emailProvider; }
        }

        /// <summary>
        /// Returns null when no client matches; with duplicate IDs the first in list order wins,
        /// Apple Mail before Outlook.
        /// </summary>
        public IEmailClient GetClientForId(string id)
        {
            return GetEmailClients().FirstOrDefault(e => e.ID == id);
        }

        public List<IEmailClient> GetEmailClients()
        {

            if (emailClients == null)
            {
                emailClients = new List<IEmailClient>();
                emailClients.Add(new AppleMailApi(appContext, appleScripter, alertHelper, helperService, appSettingsManager, languageHelper));
                emailClients.Add(new OutlookApi(appContext, appleScripter, alertHelper, helperService, appSettingsManager, languageHelper));
            }

            return emailClients;
        }

        public void GetOutlookEmail()
        {
            // A separate instance, not the OutlookApi held in the cached list.
            var api = new OutlookApi(appContext, appleScripter, alertHelper, helperService, appSettingsManager, languageHelper);
            api.GetOutlookEmail();
        }

        public void SendEmailToAdmin()
        {
            // A separate instance, not the AppleMailApi held in the cached list.
            var api = new AppleMailApi(appContext, appleScripter, alertHelper, helperService, appSettingsManager, languageHelper);
            api.SendEmailToAdmin();
        }
    }
}
