using I18NPortable;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Models;

namespace Solsalor.Tests
{
    /// <summary>A fresh HOME for a start of the program (AppProcess): Settings.xml points it at the running server stand-in, System Events lists it as a login item, and Texts are its texts as Setup loads them.</summary>
    public abstract class AppHome : TempHome
    {
        protected readonly II18N Texts = I18N.Current.SetNotFoundSymbol("$").SetFallbackLocale("de-DE").Init(typeof(App).Assembly);

        protected AppHome()
        {
            new AppSettingsManager().SaveSettings(new SolsalorSettings { ApiUrl = StartServer() });
            Replies(LoginItem);
        }
    }
}
