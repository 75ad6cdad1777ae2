/*
 * Shown when a trial has ended. On construction it runs a background sync, and if the login
 * session manager then reports a logged-in user, it opens MainViewModel and closes itself.
 * MsgAdminCommand removes all signatures through the sync service and then asks the email client
 * provider to send an email to the admin.
 */
using System;
using Solsalor.Core.Interfaces;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Core.Navigation;

namespace Solsalor.Core.ViewModels
{
	public class TrialOverViewModel : BaseViewModel
	{
	    
		private readonly IMvxNavigationService navigationService;
		private readonly ILanguageHelper languageHelper;
		private readonly ISyncService syncService;
		private readonly ILoginSessionManager loginSessionManager;
		public IEmailClientProvider emailClientProvider;
		private MvxCommand _msgAdminCommand;
		public IMvxCommand MsgAdminCommand
		{
			get
			{
				// The command is created once and cached. Its steps run in order, deleting
				// signatures before sending the admin email, and the lambda awaits nothing.
				return _msgAdminCommand ?? (_msgAdminCommand = new MvxCommand(async ()  =>
				{
					Mvx.Trace("Manual Sync from SyncView clicked");
					syncService.DeleteAllSignature();
					emailClientProvider.SendEmailToAdmin();
					Mvx.Trace($"Manual Sync from SyncView done with Result:");
				}
				));
			}
		}

		public TrialOverViewModel(ILanguageHelper languageHelper, IAppContext appContext,
			ISyncService syncService, ILoginSessionManager loginSessionManager, IMvxNavigationService navigationService, IEmailClientProvider emailClientProvider)
		{
			this.languageHelper = languageHelper;
			this.navigationService = navigationService;
			this.loginSessionManager = loginSessionManager;
			this.syncService = syncService;
			this.emailClientProvider = emailClientProvider;
			ViewAppearing();
			AppContext = appContext;
		}

		public IAppContext AppContext { get; }



		/// <summary>
		/// async void, so callers cannot await it. Exceptions from the sync or the navigation are
		/// caught and logged here.
		/// </summary>
		public async void ViewAppearing()
		{
			try
			{
				base.ViewAppearing();
				// background sync

				var result = await syncService.Sync(false, false);

				// The login is checked only after the sync completes, so it sees whatever state
				// the sync left behind.
				if (loginSessionManager.IsLoggedIn())
				 {
					ShowViewModel<MainViewModel>();
					Close(this);
				 }

			}
			catch (Exception ex)
			{
				Mvx.Error($"Solsalor.Core.ViewModels TrialOverViewModel ViewAppearing: {ex}");
			}
		}
	}


}
