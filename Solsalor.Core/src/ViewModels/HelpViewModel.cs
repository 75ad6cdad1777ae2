/*
 * Shows the help screen: it loads the stored login when the view model starts and offers a command
 * that reopens the introduction.
 */
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Core.ViewModels;
using System;

namespace Solsalor.Core.ViewModels
{
    public class HelpViewModel : BaseViewModel
    {
        private readonly ILoginSessionManager loginSessionManager;
        private Login _loginData;

        public Login LoginData
        {
            get { return _loginData; }
            set
            {
                if (Equals(_loginData, value))
                {
                    return;
                }
                _loginData = value;
                RaisePropertyChanged(() => LoginData);
            }
        }

        public HelpViewModel(ILoginSessionManager loginSessionManager)
        {
            this.loginSessionManager = loginSessionManager;
        }

        public override void Start()
        {
            base.Start();

            // Loaded in Start rather than in the constructor, so LoginData is null until MvvmCross
            // starts the view model.
            LoginData = loginSessionManager.GetLogin();
        }

        private MvxCommand _checkPermissionsCommand;
        public IMvxCommand CheckPermissionsCommand
        {
            get
            {
                return _checkPermissionsCommand ?? (_checkPermissionsCommand
                       = new MvxCommand(async () =>
                       {
                           // Any exception from navigation is caught and dropped, so the command
                           // never throws.
                           try
                           {
                               // Set before navigating so the flag is already true when
                               // IntroViewModel is shown.
                               App.IsIntroductionView = true;
                               ShowViewModel<IntroViewModel>();
                           }
                           catch (Exception e)
                           {

                           }
                       }));
            }
        }
    }
}
