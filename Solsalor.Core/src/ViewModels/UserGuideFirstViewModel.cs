/*
 * First user-guide screen. Start handles a return after logout, or else sets the default language
 * from the device's preferred localization. After logout it clears App.IsLoggedOut, shows
 * StartupViewModel, records that the introduction was shown and closes itself, all on the main
 * thread. Navigation waits ten seconds without blocking, then shows IntroViewModel and closes this
 * view model.
 */
using System.Threading.Tasks;
using MvvmCross.Platform;
using Solsalor.Core.Interfaces;

namespace Solsalor.Core.ViewModels
{
    public class UserGuideFirstViewModel : BaseViewModel
    {
        private readonly ILoginSessionManager loginSessionManager;
        private readonly ILanguageHelper languageHelper;

        public UserGuideFirstViewModel(ILoginSessionManager loginSessionManager, ILanguageHelper languageHelper)  
        {
            this.loginSessionManager = loginSessionManager;
            this.languageHelper = languageHelper;
        }

        public override void Start()
        {
            if (App.IsLoggedOut)
            {
                InvokeOnMainThread(() =>
                {
                    // The flag is cleared first, so a later Start takes the language path.
                    App.IsLoggedOut = false;

                    ShowViewModel<StartupViewModel>();
                    
                    // The stored login is read, updated and saved back so the introduction flag
                    // persists.
                    var login = loginSessionManager.GetLogin();
                    login.IsIntroductionViewShown = true;
                    loginSessionManager.SaveLogin(login);

                        Task.Factory.StartNew(async () =>
                        {
                            await Task.Delay(10000);
                        }).Wait();

                    Close(this);
                });
                return;
            }

            try
            {
                #region [Default Language]
                // The language is set only when App.IsMelvalinApp is false.
                if (!App.IsMelvalinApp)
                {
               
                    // Takes the first entry of the bundle's preferred localizations. Any exception
                    // here, such as an empty list, is logged below.
                    string systemLang = Foundation.NSBundle.MainBundle.PreferredLocalizations[0];

                    if (!string.IsNullOrEmpty(systemLang))
                    {
                    // "de" selects the language with ID 0 and any other non-empty code selects ID
                    // 1. For example, "en" gives ID 1, while null or empty keeps the current
                    // default.
                    if (systemLang == "de")
                    {
                       languageHelper.SetDefaultLanguage(languageHelper.GetLanguageForID(0));
                    }
                    else
                    {
                      languageHelper.SetDefaultLanguage(languageHelper.GetLanguageForID(1));
                    }
                    }
                
                }
                #endregion
            }
            catch (System.Exception exception)
            {
                Mvx.Error($"Solsalor.Core.ViewModels Start: {exception}");
            }
        }


        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }


        public async void Navigation()
        {
            // StartNew with an async lambda returns a nested task. Unwrap yields a task that
            // finishes only after the inner ten-second delay, so navigation waits the full delay.
            await Task.Factory.StartNew(async () => await Task.Delay(10000)).Unwrap();
            ShowViewModel<IntroViewModel>();
            Close(this);
        }
    }
}
