/*
 * Initializes the MvvmCross app: registers each creatable type whose name ends in "Service" as a
 * lazy singleton under its interfaces, starts the sync timer, then chooses the first screen from
 * the stored login and settings. The static flags are shared with view models; for example,
 * InfoViewModel reads IsMelvalinApp.
 */
using System;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using Solsalor.Core.Interfaces;
using Solsalor.Core.ViewModels;

namespace Solsalor.Core
{
    public class App : MvvmCross.Core.ViewModels.MvxApplication
    {
        public static bool IsMelvalinApp = false;

        public static bool IsLoggedOut = false;
        /// <summary>
        /// Starts true, and HelpViewModel sets it back to true before it reopens the introduction.
        /// </summary>
        public static bool IsIntroductionView = true;
        public static bool IsLatestMac = false;

        public static bool IsDeleteAllSignature = false;

        public override void Initialize()
        {
            // register all services that are not view related
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();


            try {
            
            var settingsManager = Mvx.Resolve<IAppSettingsManager>();
            var settings = settingsManager.GetSettings();


            // start syncTimer
            var syncTimer = Mvx.Resolve<ISyncTimer>();
            syncTimer.Start(false);


            var loginSessionManager = Mvx.Resolve<ILoginSessionManager>();
            var loginData = loginSessionManager.GetLogin();


            // Order matters: an unseen introduction wins over a locked login unless diagnosis is
            // on, and with no stored login the app always starts at StartupViewModel.
            if (loginData != null && !loginData.IsIntroductionViewShown && !settings.Daignosis)
                {
                    RegisterNavigationServiceAppStart<UserGuideFirstViewModel>();
                }
                else if (loginData != null && loginData.Islocked)
                {
                    RegisterNavigationServiceAppStart<TrialOverViewModel>();
                }
                else
                {
                    RegisterNavigationServiceAppStart<StartupViewModel>();
                }

            } catch (Exception e)
            {
                // If any step throws, only the message is logged and no start view model is
                // registered here.
                Mvx.Error("Error with App.cs " + e.Message);
            }
        }
    }
}
