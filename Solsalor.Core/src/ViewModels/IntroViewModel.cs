/*
 * Shows the introduction and records that on the stored login, which App.Initialize reads so the
 * user guide is skipped on later starts. Navigation then moves on to the main screen or to
 * startup, depending on login state.
 */
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Platform;
using System;
using System.Threading.Tasks;

namespace Solsalor.Core.ViewModels
{
    public class IntroViewModel : BaseViewModel
    {
        private readonly ILoginSessionManager loginSessionManager;

        public IntroViewModel(ILoginSessionManager loginSessionManager)
        {
            this.loginSessionManager = loginSessionManager;
        }

        public override void Start()
        {
            try
            {
                base.Start();

                // If GetLogin returns null, setting the flag throws and the error is only logged.
                var login = loginSessionManager.GetLogin();
                login.IsIntroductionViewShown = true;
                loginSessionManager.SaveLogin(login);
               
            }
            catch (Exception e)
            {
                Mvx.Error(string.Format("Introduction - Error at Introduction screen: {0}", e));
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }

        /// <summary>
        /// Because this is async void, callers cannot await it, and the view closes about 20 ms
        /// after the call.
        /// </summary>
        public async void Navigation()
        {
            await Task.Delay(20);
            CheckForLogin();

        }

        private bool CheckForLogin()
        {
            try
            {
                var login = loginSessionManager.GetLogin();
                login.IsIntroductionViewShown = true;
                loginSessionManager.SaveLogin(login);

            }
            catch (Exception e)
            {
                Mvx.Error(string.Format("Introduction - Error at Introduction screen: {0}", e));
            }
            // Both branches close this view model and return true, so the return value never
            // signals failure.
            if (loginSessionManager.IsLoggedIn())
            {
                ShowViewModel<MainViewModel>();
                Close(this);
                return true;
            }
            ShowViewModel<StartupViewModel>();
            Close(this);
            return true;
        }

    }
}
