/*
 * Handles the first-run screen: the user picks a language and starts a sync that logs in. Once the
 * login session manager reports a login, it opens MainViewModel and closes itself. That check runs
 * when the view appears, when any sync ends and after a successful manual sync. Connection
 * failures go to listeners of the Error event as translated text.
 */
using System;
using I18NPortable;
using Solsalor.Core.Interfaces;
using MvvmCross.Core.ViewModels;

namespace Solsalor.Core.ViewModels
{
    public class StartupViewModel : BaseViewModel
    {
        private readonly ILoginSessionManager loginSessionManager;
        private readonly ISyncService syncService;
        private readonly ILanguageHelper languageHelper;

        /// <summary>
        /// Raised only for the ServerError and Unkown statuses, carrying the translated
        /// no-connection message.
        /// </summary>
        public event EventHandler<string> Error;


        public StartupViewModel(ILanguageHelper languageHelper, ISyncService syncService, ILoginSessionManager loginSessionManager) : base()
        {
            this.languageHelper = languageHelper;
            
            this.syncService = syncService;
            this.loginSessionManager = loginSessionManager;


            // Subscribed in the constructor rather than in Start, so a sync that ends before the
            // view appears still triggers the login check; CheckForLogin detaches it.
            this.syncService.SyncEnds += SyncService_SyncEnds;

        }

        public override void Start()
        {
            base.Start();
            SelectedLanguage = languageHelper.GetLanguageIDForLanguage(languageHelper.GetDefaultLanguage());
        }

        MvxCommand _syncCommand;

        public IMvxCommand SyncCommand
        {
            get
            {
                return _syncCommand ?? (_syncCommand = new MvxCommand(async () =>
                {
                    // The Outlook e-mail is fetched only when no one is logged in yet.
                    if (!loginSessionManager.IsLoggedIn())
                    {
                        syncService.GetOutlookEmail();
                    }
                    var status = await syncService.Sync(true, true, false);

                    if (status == SolsalorStatusCodes.Success)
                    {
                        CheckForLogin();
                    }
                    else if (status == SolsalorStatusCodes.ServerError | status == SolsalorStatusCodes.Unkown)
                    {

                        // Matches ServerError or Unkown; the single | on two bools gives the same
                        // result as ||. Statuses not listed here, other than Success and
                        // NoSignaturesAndCampaigns, do nothing.
                        Error?.Invoke(this, "Login_MessageBox_NoConnection".Translate());
                        MvvmCross.Platform.Mvx.Trace("Unkown or ServerError");
                    }
                    else if (status == SolsalorStatusCodes.NoSignaturesAndCampaigns)
                    {

                        // This status is only logged; the user stays on this screen.
                        MvvmCross.Platform.Mvx.Error("No Signatures And Campaigns");

                    }
                }));
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            CheckForLogin();
        }

        void SyncService_SyncEnds(object sender, EventArgs e)
        {
            CheckForLogin();
        }

        /// <summary>
        /// Returns true when it navigated, but none of its callers use the result. The handler is
        /// detached before navigating so this closing instance ignores later syncs.
        /// </summary>
        bool CheckForLogin()
        {
            if (loginSessionManager.IsLoggedIn())
            {
                syncService.SyncEnds -= SyncService_SyncEnds;
                ShowViewModel<MainViewModel>();
                Close(this);
                return true;
            }
            return false;
        }

        int selectedLanguage;
        public int SelectedLanguage
        {
            get
            {
                return selectedLanguage;
            }
            set
            {
                // Same pattern as MainViewModel: only a changed ID is persisted, mapped back to a
                // language and stored as the default.
                if (selectedLanguage != value)
                {
                    selectedLanguage = value;
                    RaisePropertyChanged(() => SelectedLanguage);
                    languageHelper.SetDefaultLanguage(languageHelper.GetLanguageForID(selectedLanguage));
                }
            }
        }
    }
}
