using I18NPortable;
using Solsalor.Core;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>The texts through Setup's I18N and LanguageHelper as the program joins them.</summary>
    public class TextsTests : TempHome
    {
        [Fact]
        public void LoginScreenAndMenuSpeakGermanThenEnglishAfterTheLanguageSwitches()
        {
            Replies("every login item\tSolsalor");
            var texts = I18N.Current.SetNotFoundSymbol("$").SetFallbackLocale("de-DE").Init(typeof(App).Assembly);
            using (var app = new AppProcess(Home))
            {
                var german = app.Step();
                Assert.Contains("lblTitel: text \"" + texts["Login_Title_WelcomeText"] + "\"", german);
                Assert.Contains("btnSync: button \"" + texts["Login_SyncButton_Title"] + "\"", german);
                Assert.Contains("status menu: " + texts["Show"] + " | " + texts["Update"], german);
                Assert.DoesNotContain("$", german);

                var english = app.Step("pick SelectLanguageButton English");
                texts.Locale = "en-US";
                Assert.Contains("lblTitel: text \"" + texts["Login_Title_WelcomeText"] + "\"", english);
                Assert.Contains("btnSync: button \"" + texts["Login_SyncButton_Title"] + "\"", english);
                Assert.Contains("status menu: " + texts["Show"] + " | " + texts["Update"], english);
            }
        }
    }
}
