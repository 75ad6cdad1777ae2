/*
 * Runs the app and checks the login view's title and sync button and the status menu, first in
 * German and then in English after the language button picks English. The expected strings come
 * from the base class's Texts, whose locale the test switches to match.
 */
using I18NPortable;
using Solsalor.Core;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>The Texts through Setup's I18N and LanguageHelper as the program joins them.</summary>
    public class TextsTests : AppHome
    {
        [Fact]
        public void LoginScreenAndMenuSpeakGermanThenEnglishAfterTheLanguageSwitches()
        {
            using (var app = new AppProcess(Home))
            {
                var german = app.Step();
                Assert.Contains("lblTitel: text \"" + Texts["Login_Title_WelcomeText"] + "\"", german);
                Assert.Contains("btnSync: button \"" + Texts["Login_SyncButton_Title"] + "\"", german);
                Assert.Contains("status menu: " + Texts["Show"] + " | " + Texts["Update"], german);
                // No "$" may appear anywhere in the German output.
                Assert.DoesNotContain("$", german);

                var english = app.Step("pick SelectLanguageButton English");
                // The locale is switched only after the step, so the English expectations are
                // built from the same Texts that gave the German ones.
                Texts.Locale = "en-US";
                Assert.Contains("lblTitel: text \"" + Texts["Login_Title_WelcomeText"] + "\"", english);
                Assert.Contains("btnSync: button \"" + Texts["Login_SyncButton_Title"] + "\"", english);
                Assert.Contains("status menu: " + Texts["Show"] + " | " + Texts["Update"], english);
            }
        }
    }
}
