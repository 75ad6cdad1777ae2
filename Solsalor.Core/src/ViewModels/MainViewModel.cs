/*
 * Acts as the main shell: it tracks which navigation entry is highlighted, shows whether a sync is
 * running, and sends the user elsewhere when a finished sync finds the session locked or ended.
 * Start subscribes to the sync start and end events, copies login data into the shared AppContext,
 * clears the highlight and loads the saved language. ViewAppeared then opens the overview page.
 * Each navigation command opens one child view model and sets Selected to a fixed index: 0
 * overview, 1 and 2 the two SyncViewModel variants, 3 personal data, 4 help, 5 info.
 */
using System;
using System.Linq;
using Solsalor.Core.Interfaces;
using MvvmCross.Core.Navigation;
using MvvmCross.Core.ViewModels;

namespace Solsalor.Core.ViewModels
{
    public class MainViewModel : BaseViewModel
    {
        private readonly ISyncService syncService;


        private readonly ILoginSessionManager loginSessionManager;
        /// <summary>
        /// Index of the highlighted navigation entry, where -1 means none; the value comes from the
        /// commands and from Start.
        /// </summary>
        private int selected;


        public IAppContext AppContext { get; }
        private readonly IMvxNavigationService navigationService;
        private readonly ISyncTimer syncTimer;
        private readonly IUpdaterService updaterService;
        private readonly ILanguageHelper languageHelper;

        public int Selected
        {
            get
            {
                return selected;
            }
            set
            {
                if (selected == value)
                    return;

                selected = value;
                RaisePropertyChanged(() => Selected);
            }
        }

        private bool isNotSynching;
        /// <summary>
        /// Inverted busy flag for binding: SyncStarts sets it false, SyncEnds sets it true, and the
        /// constructor starts it at true so bound controls are enabled before any sync event
        /// arrives.
        /// </summary>
        public bool IsNotSynching
        {
            get
            {
                return isNotSynching;
            }
            set
            {
                if (isNotSynching == value)
                    return;

                isNotSynching = value;
                RaisePropertyChanged(() => IsNotSynching);
            }
        }

        /// <summary>
        /// Only stores dependencies; the event subscriptions wait until Start, so sync events have
        /// no effect on an instance that was built but never started.
        /// </summary>
        public MainViewModel(IUpdaterService updaterService, ILanguageHelper languageHelper, IAppContext appContext, ISyncService syncService, ILoginSessionManager loginSessionManager, IMvxNavigationService navigationService, ISyncTimer syncTimer) : base()
        {
            this.updaterService = updaterService;
            this.languageHelper = languageHelper;

            this.syncTimer = syncTimer;
            this.navigationService = navigationService;
            this.loginSessionManager = loginSessionManager;
            this.syncService = syncService;
            AppContext = appContext;

            IsNotSynching = true;
        }

        public override void Start()
        {
            base.Start();

            // Of these two handlers, only SyncEnds is detached, on the logout path in
            // SyncService_SyncEnds.
            syncService.SyncStarts += SyncService_SyncStarts;
            syncService.SyncEnds += SyncService_SyncEnds;


            SetAppContext();

            // Clears any highlight; ViewAppeared then runs OverviewViewCommand, which sets it to
            // 0.
            Selected = -1;

            // The stored language is turned into an ID and assigned through the setter, which
            // writes it back only if it differs from the current field (0 at first). If the stored
            // language maps to ID 0, nothing is raised or written.
            SelectedLanguage = languageHelper.GetLanguageIDForLanguage(languageHelper.GetDefaultLanguage());
        }

        private void SyncService_SyncStarts(object sender, EventArgs e)
        {
            IsNotSynching = false;
        }

        private void SyncService_SyncEnds(object sender, EventArgs e)
        {
            IsNotSynching = true;

            // A locked login replaces this screen with TrialOverViewModel; ViewAppeared repeats
            // the same check.
            var login = loginSessionManager.GetLogin();
            if (login != null && login.Islocked)
            {
                ShowViewModel<TrialOverViewModel>();
                Close(this);

            }

            // While still logged in, AppContext is refreshed with the values the sync just wrote,
            // such as LastSync; otherwise the session has ended and the app goes back to startup.
            if (loginSessionManager.IsLoggedIn())
            {
                SetAppContext();
            }
            else
            {
                //logout
                syncService.SyncEnds -= SyncService_SyncEnds;

                // The handler is detached first so this closing instance stops reacting to later
                // syncs.
                ShowViewModel<StartupViewModel>();
                Close(this);
            }
        }
        /// <summary>
        /// Copies the current login into AppContext and does nothing when there is no login. It is
        /// reached from both Start and the SyncEnds handler.
        /// </summary>
        private void SetAppContext()
        {
            var login = loginSessionManager.GetLogin();

            if (login != null)
            {
                // Wrapped in InvokeOnMainThread so the update check runs on the main thread
                // whichever of the two callers reached it; the login's DisableUpdate flag is
                // passed on.
                InvokeOnMainThread(() =>
                {
                    updaterService.CheckForUpdates(login.DisableUpdate);
                });

                // With no valid mail accounts, FirstOrDefault returns null and Username becomes an
                // empty string rather than null, which OverviewViewModel's Split relies on.
                var mail = login.ValidMailAdresses.FirstOrDefault();

                if (mail != null)
                {
                    AppContext.Username = mail.UserName;
                }
                else
                {
                    AppContext.Username = string.Empty;
                }

                AppContext.LastSync = login.LastSync;

                // The login stores these as Disable flags, so they are inverted here into positive
                // Use flags.
                AppContext.UseAppleMail = !login.DisableAppleMailSync;
                AppContext.UseOutlookMac = !login.DisableOutlookMacSync;

            }

        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            // Opens the overview page and sets Selected to 0 each time the view appears, before
            // the lock check.
            OverviewViewCommand.Execute();
            try
            {
                // Any exception from the lock check is logged through Mvx.Error and not rethrown.
                var login = loginSessionManager.GetLogin();
                if (login != null && login.Islocked)
                {


                    ShowViewModel<TrialOverViewModel>();
                    Close(this);

                }
            }
            catch (Exception ex)
            {
                MvvmCross.Platform.Mvx.Error($"Solsalor.Core.ViewModels ViewAppeared: {ex}");
            }
        }



        /// <summary>
        /// Each command is created on first access and then cached in its backing field.
        /// </summary>
        MvxCommand _infoCommand;
        public IMvxCommand InfoCommand
        {
            get
            {
                return _infoCommand ?? (_infoCommand = new MvxCommand(() =>
                {
                    navigationService.Navigate<InfoViewModel>();
                    Selected = 5;
                }));
            }
        }

        MvxCommand _helpCommand;
        public IMvxCommand HelpCommand
        {
            get
            {
                return _helpCommand ?? (_helpCommand = new MvxCommand(() =>
                {
                    navigationService.Navigate<HelpViewModel>();
                    Selected = 4;
                }));
            }
        }

        MvxCommand _personalDataCommand;
        public IMvxCommand PersonalDataCommand
        {
            get
            {
                return _personalDataCommand ?? (_personalDataCommand = new MvxCommand(() =>
                {
                    navigationService.Navigate<PersonalDataViewModel>();
                 Selected = 3;

                }));
            }
        }

        MvxCommand _overviewViewCommand;
        public IMvxCommand OverviewViewCommand
        {
            get
            {
                return _overviewViewCommand ?? (_overviewViewCommand = new MvxCommand(() =>
                {
                    navigationService.Navigate<OverviewViewModel>();
                  Selected = 0;


                }));
            }
        }


        MvxCommand _mailViewCommand;
        public IMvxCommand MailViewCommand
        {
            get
            {
                return _mailViewCommand ?? (_mailViewCommand = new MvxCommand(() =>
                {
                    // Both mail-client entries use the same SyncViewModel; only the string
                    // parameter differs, with index 1 here and 2 in OutlookViewCommand.
                    navigationService.Navigate<SyncViewModel, string>("AppleMail");
                    Selected = 1;
                }));
            }
        }


        MvxCommand _outlookViewCommand;
        public IMvxCommand OutlookViewCommand
        {
            get
            {
                return _outlookViewCommand ?? (_outlookViewCommand = new MvxCommand(() =>
                {
                    navigationService.Navigate<SyncViewModel, string>("MacOutlook");
                    Selected = 2;

                }));
            }
        }


        MvxCommand _syncCommand;
        public IMvxCommand SyncCommand
        {
            get
            {
                // Fetches the Outlook e-mail before calling Sync(true, true, false); its
                // can-execute delegate reads syncService.IsSyncing each time it is queried.
                return _syncCommand ?? (_syncCommand = new MvxCommand(async () =>
                {
                    MvvmCross.Platform.Mvx.Trace("Manual Sync clicked");

                    syncService.GetOutlookEmail();

                   await syncService.Sync(true, true, false);


                }, () => !syncService.IsSyncing));
            }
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
                // Persists only on a real change: the ID is mapped back to a language and stored
                // as the default.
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
