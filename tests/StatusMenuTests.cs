/*
 * Runs the app as its own process through AppProcess, sending it commands with Step and checking
 * the text each step returns. The tests cover the status-menu items, the ClearCache confirmation,
 * the diagnosis report with its copy, send and reveal choices, and the --delete-all-signatures
 * start. Each test works in the temporary home of the base class and judges results by files in
 * the app folder and by the osascript log.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using I18NPortable;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Models;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>The status-bar menu's items and the delete-all-signatures start, run from MainClass on the stand-in host.</summary>
    public class StatusMenuTests : AppHome
    {
        /// <summary>
        /// Builds the command that picks a status-menu item by its translated title, so the command
        /// matches whatever language the translations resolve to.
        /// </summary>
        static string Menu(string key) => "menu " + key.Translate();

        /// <summary>
        /// The mapping cache in the app folder; the ClearCache test judges whether the cache was
        /// cleared only by whether this file still exists.
        /// </summary>
        string Mapping => Path.Combine(AppFolder, "Mapping.xml");

        [Fact]
        public void MenuShowsUpdatesClearsCacheAndQuits()
        {
            // An empty mapping list is enough to give ClearCache a file to remove.
            File.WriteAllText(Mapping, "<ArrayOfMapping />");
            using (var app = new AppProcess(Home))
            {
                // The joined text must match exactly, so these keys must stay in the menu's own
                // order.
                var items = new[] { "Show", "Update", "Diagnosis", "ClearCache", "Exit" }.Select(k => k.Translate());
                Assert.Contains("status menu: " + string.Join(" | ", items), app.Step());
                // The window is closed first so that the Show step below proves the menu reopens
                // it.
                Assert.DoesNotContain("window StartupView", app.Step("close StartupView"));
                Assert.Contains("window StartupView", app.Step(Menu("Show")));
                Assert.Contains("Sparkle: checking for updates at https://downloads.example/downloads/macauto/appcast.xml", app.Step(Menu("Update")));

                // ClearCache asks for confirmation; answering "2" below leaves Mapping.xml in
                // place, and answering "1" removes it.
                Assert.Contains("Clear_Cache_Message".Translate(), app.Step(Menu("ClearCache")));
                app.Step("2");
                Assert.True(File.Exists(Mapping));
                app.Step(Menu("ClearCache"));
                Assert.Contains("Diagnosis_Complete_Alert".Translate(), app.Step("1"));
                Assert.False(File.Exists(Mapping));
                // Dismisses the alert that follows the confirmed clear.
                app.Step("1");

                // After Exit the app prints no status menu any more.
                Assert.DoesNotContain("status menu", app.Step(Menu("Exit")));
            }
        }

        [Fact]
        public void DiagnosisWritesResultsAndCopiesOrSendsThem()
        {
            var results = Path.Combine(AppFolder, "Diagnosis", "Diagnosis-Results.txt");
            Replies(LoginItem, MailAccounts(Erika));
            using (var app = new AppProcess(Home))
            {
                // With these replies, the first output must show no window.
                Assert.DoesNotContain("window ", app.Step());
                Assert.Contains("Diagnosis_Initial_Alert".Translate(), app.Step(Menu("Diagnosis")));
                Assert.Contains("Diagnosis_Complete_Alert".Translate(), app.Step("1"));
                // Answer "2" on the completion alert copies the report; the copied text must equal
                // the whole results file.
                var copied = app.Step("2");
                var text = File.ReadAllText(results);
                Assert.Contains("Clipboard: " + text, copied);
                // Each header value ends with a space before the line break, and the patterns keep
                // that space.
                Assert.Matches(@"App Version : \d+\.\d+\.\d+ \n", text);
                Assert.Contains("Username : Erika Muster \n", text);
                Assert.Matches(@"Email : .*erika\.muster@firma\.example\n", text);
                Assert.Contains("Results:\n\nAutostart Automation Permission: YES \nApple Mail Automation Permission: YES \nMicrosoft Outlook Automation Permission: YES \n", text);
                Assert.Contains("Full Disk Permission: YES", text);
                Assert.Contains("[Error] E504 (Apple Mail Automation Permission: YES)", text);

                // Outlook refuses the app's account script now; the new results replace the old ones, then Send, then Open.
                Replies(LoginItem, MailAccounts(Erika), "set email_accounts\terror: not allowed");
                app.Step(Menu("Diagnosis"));
                Assert.Contains("Diagnosis_Complete_Alert".Translate(), app.Step("1"));
                // Answer "1" on the completion alert sends the report by script, as checked in the
                // script log below.
                app.Step("1");

                app.Step(Menu("Diagnosis"));
                app.Step("1");
                // Answer "3" reveals the Diagnosis folder rather than the results file.
                Assert.Contains("Reveal: " + Path.Combine(AppFolder, "Diagnosis") + "\n", app.Step("3"));
            }
            var again = File.ReadAllText(results);
            // Exactly one "Date Created" after three runs shows that each run replaces the file
            // and does not append to it.
            Assert.Single(Regex.Matches(again, "Date Created"));
            Assert.Contains("Microsoft Outlook Automation Permission: NO", again);
            Assert.DoesNotContain("Microsoft Outlook Automation Permission: YES", again);
            Assert.Contains("set theAddress to \"support@helpdesk.example\"", ScriptLog);
            Assert.Contains("set theAttachmentFile to \"" + Path.Combine(AppFolder, "Diagnosis") + "\"", ScriptLog);
        }

        [Fact]
        public void DeleteAllSignaturesStartRemovesTheAppsSignaturesAndQuits()
        {
            // One Outlook signature mapping, whose name the delete script must use.
            XmlHelper.Save(new List<Mapping> { new Mapping { Title = "Erika Muster", MappingFilename = "Erika Muster", EmailClient = "MacOutlook", Type = MappingType.Signature } }, Mapping);
            using (var app = new AppProcess(Home, "--delete-all-signatures"))
                Assert.True(app.EndsByItself());
            Assert.Contains("delete (every signature whose name is (contents of signatureName))", ScriptLog);
            Assert.Contains("--> Erika Muster", ScriptLog);
        }
    }
}
