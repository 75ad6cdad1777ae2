/*
 * Builds the greeting on the overview page from the first word of AppContext.Username and rebuilds
 * it whenever a sync ends. It also offers a manual sync command. The text is a fixed string when
 * the App-level flag is set, and otherwise the translated Overview_Summary resource.
 */
using System;
using I18NPortable;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Core.ViewModels;


namespace Solsalor.Core.ViewModels
{
    public class OverviewViewModel : BaseViewModel
    {
        public IAppContext AppContext { get; }
        
        private readonly ISyncService syncService;
        private readonly ILoginSessionManager loginSessionManager;

        public OverviewViewModel(IAppContext appContext, ISyncService syncService, ILoginSessionManager loginSessionManager)
        {
            this.loginSessionManager = loginSessionManager;
            this.syncService = syncService;
            AppContext = appContext;

            // Subscribed in the constructor so the greeting follows username changes made by each
            // sync; the direct call below fills it at once.
            this.syncService.SyncEnds += (sender, e) => 
            {
                
                SetSumamry();
            };
            
            SetSumamry();
        }

        void SetSumamry()
        {
            if(App.IsMelvalinApp){
                // Split(' ')[0] keeps the first word, so "alpha beta" gives "alpha"; an empty
                // username gives an empty word.
                Summary = $"Hello {AppContext.Username.Split(' ')[0]},\nMelvalin EasySync ensures that your emails are always sent with the latest version of the company signature.";
            }else{
            // The first word is passed as the format argument of the translated resource.
            Summary = $"Overview_Summary".Translate(AppContext.Username.Split(' ')[0]);
            }
        }


        string summary;
        public string Summary
        {
            get { return summary; }
            set
            {
                // An ordinal comparison avoids raising a change when a rebuild produces the same
                // text.
                if (string.Equals(summary, value, StringComparison.Ordinal))
                    return;
                summary = value;
                RaisePropertyChanged(() => Summary);
            }
        }


        MvxCommand _syncCommand;
        public IMvxCommand SyncCommand
        {
            get
            {
                // Makes the same calls as MainViewModel's SyncCommand, but this command has no
                // can-execute condition.
                return _syncCommand ?? (_syncCommand = new MvxCommand(async () =>
                {
                    syncService.GetOutlookEmail();
                  
                   await syncService. Sync(true, true,false);
                }));
            }
        }

    }
}
