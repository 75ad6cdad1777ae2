/*
 * Runs the whole program in a process, as AppHome prepares it, and walks the main window's screens
 * after the first timer sync has logged the user in. The constructor creates the Apple Mail
 * signature folder and sets replies for the login item, Mail accounts and Outlook accounts. Tests
 * that need a different script result call Replies again before the step that runs the script.
 * Window dumps are matched as text, and Text builds a label line in the dump's form.
 */
using System.IO;
using System.Linq;
using Claunia.PropertyList;
using I18NPortable;
using Newtonsoft.Json.Linq;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Models;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>The main window's screens, run from the program's start with a user logged in by a sync against the server stand-in.</summary>
    public class MainWindowTests : AppHome
    {
        /// <summary>
        /// Outlook's account reply: one account given as name:address.
        /// </summary>
        const string Outlook = "set email_accounts\t{\"Work:" + Erika + "\"}";

        readonly string mailFolder;

        public MainWindowTests()
        {
            mailFolder = MailSignatures();
            // Mail lists both account addresses, which later checks expect as the valid addresses.
            Replies(LoginItem, MailAccounts(Erika, Info), Outlook);
        }

        /// <summary>The timer's first sync logs the user in at the start; the main window starts hidden and the status menu shows it.</summary>
        AppProcess LogIn()
        {
            var app = new AppProcess(Home);
            // No window opens at start because the main window starts hidden. The status menu's
            // Show entry, looked up in the loaded texts, opens it.
            Assert.DoesNotContain("window ", app.Step());
            Assert.Contains("window MainView", app.Step("menu " + Texts["Show"]));
            return app;
        }

        /// <summary>
        /// Newlines become a literal backslash-n, as the dump prints them. For example, Text("a",
        /// "x\ny") gives a: text "x\ny" with the two characters backslash and n.
        /// </summary>
        static string Text(string name, string value) => $"{name}: text \"{value.Replace("\n", "\\n")}\"";

        [Fact]
        public void HelpInfoAndPersonalDataShowTheAccountTheLanguageSwitchesAndLogoutEndsTheSession()
        {
            using (var app = LogIn())
            {
                Assert.Contains("Reveal: " + AppFolder + "\n", app.Step("click LogoButton"));
                var help = app.Step("click btnHelp");
                Assert.Contains("helpBackgroundView: view selected", help);
                Assert.Contains(Text("lblManager", "Max Admin"), help);
                Assert.Contains(Text("lblEmailAdress", "(it@firma.example)"), help);
                Assert.Contains("window IntroductionView", app.Step("click Btn_CheckPermissions"));
                app.Step("close IntroductionView");

                var info = app.Step("click btnInfo");
                // The expected version is CFBundleVersion from the Info.plist in the build folder.
                var version = ((NSDictionary)PropertyListParser.Parse(Path.Combine(System.AppContext.BaseDirectory, "Info.plist")))["CFBundleVersion"];
                Assert.Contains("InfoBackgroundView: view selected", info);
                Assert.Contains("txtInfo: text \"" + Texts["Info_SolsalorIsAProduct"] + "\\n\\nExample Vendor GmbH", info);
                Assert.Contains("\\n\\nv " + version + "\"", info);

                var personal = app.Step("click btnPersonalData");
                Assert.Contains("personalDataBackgroundView: view selected", personal);
                Assert.Contains(Text("StackView/4", Info), personal);
                // StackView/7 opens the data-completion page, built from BaseUrl and the account's
                // codes.
                Assert.Contains("Open: " + new SolsalorSettings().BaseUrl + "#/datacompletion/employee?ac=ACT-1001&eid=1001", app.Step("click StackView/7"));

                var english = app.Step("pick SelectLanguageButton English");
                // After switching to English, Texts is set to en-US so the expected labels are
                // English too.
                Texts.Locale = "en-US";
                Assert.Contains(Text("lblTitel", Texts["PersonalData"]), english);
                Assert.Contains(Text("lblOverview", Texts["Overview"]), english);

                app.Step("click btnLogout");
                // Button 2 of the logout question keeps the session and the main window.
                Assert.Contains("window MainView", app.Step("2"));
                Assert.True(new LoginSessionManager().IsLoggedIn());

                // A logout script that fails shows its error and keeps the session.
                Replies(LoginItem, MailAccounts(Erika, Info), Outlook, "IsLoggedIn\terror: not allowed");
                app.Step("click btnLogout");
                // The first answer confirms logout. The failing script's error then shows without
                // the success text, and answering it returns to MainView.
                var failed = app.Step("1");
                Assert.Contains("not allowed", failed);
                Assert.DoesNotContain(Texts["Logout_Success"], failed);
                Assert.Contains("window MainView", app.Step("1"));

                // Without the error reply, the next logout succeeds. Its confirmation and then the
                // success alert are each answered with button 1.
                Replies(LoginItem, MailAccounts(Erika, Info), Outlook);
                app.Step("click btnLogout");
                Assert.Contains(Texts["Logout_Success"], app.Step("1"));
                var login = app.Step("1");
                Assert.Contains("window StartupView", login);
                Assert.DoesNotContain("window MainView", login);
            }
            // After the process ends, the login is stored as logged out but keeps both valid
            // addresses.
            Assert.False(new LoginSessionManager().IsLoggedIn());
            Assert.Equal(new[] { Erika, Info }, new LoginSessionManager().GetLogin().ValidMailAdresses.Select(a => a.EMail));
        }

        [Fact]
        public void SyncViewsListEachClientPutABannerIntoASignatureAndSyncNowLoadsAgain()
        {
            // Outlook sync is disabled on the server's account before start, so the Outlook view
            // shows it as not activated.
            ChangeAccount(account => account["disableoutlookmacsync"] = true);
            using (var app = LogIn())
            {
                var mail = app.Step("click btnMailMac");
                Assert.Contains("MailBackgroundView: view selected", mail);
                Assert.Contains(Text("lblSyncFrom", string.Format(Texts["Sync_EMailClientActive"], "Mail (Mac)")), mail);
                // Each address and each signature is listed on its own line, preceded by ▶.
                Assert.Contains(Text("txtEmailAdresses", "▶ " + Erika + "\n▶ " + Info), mail);
                Assert.Contains(Text("txtSignatures", "▶ Firma Standard\n▶ Erika Muster\n▶ Info"), mail);
                Assert.Contains(Text("CampaignListView/0/0", "Messe 2025"), mail);
                Assert.Contains("NotSyncBox: view hidden", mail);

                // Picks a signature in the first campaign row, then clicks that row's apply
                // control. The checkmark appears, and the banner text is written into that
                // signature's file.
                app.Step("pick CampaignListView/0/3 Erika Muster");
                Assert.Contains("CampaignListView/0/2: image Signature Checkmark", app.Step("click CampaignListView/0/6"));
                Assert.Contains("Besuchen Sie uns auf der Messe", File.ReadAllText(Path.Combine(mailFolder, "s2.mailsignature")));

                var outlook = app.Step("click btnOutlookMac");
                Assert.Contains("OutlookBackgroundView: view selected", outlook);
                Assert.Contains(Text("lblTitelNotActivated", string.Format(Texts["Sync_NotActivated_Titel"], "Outlook (Mac)")), outlook);
                // The line ends right after "view", with no hidden state, so NotSyncBox is shown.
                Assert.Contains("NotSyncBox: view\n", outlook);

                // Mail refusing its script during the sync raises the rights alert, over the window as it stands meanwhile.
                app.Step("click btnMailMac");
                // A new campaign is added on the server, and Mail's script is made to fail before
                // Sync Now.
                ChangeAccount(account => ((JArray)account["campaigns"]).Add(new JObject { ["id"] = "c2", ["title"] = "Herbst" }));
                Replies(LoginItem, "email addresses\terror: not allowed", Outlook);
                // Step returns at the alert's prompt while the loading view is still running.
                Assert.Contains("LoadingView: view\n  LoadingIndicator: progress running", app.Step("click btnSyncNow"));
                // After the alert is answered, loading is hidden and the new campaign fills the
                // second row.
                var synced = app.Step("1");
                Assert.Contains("LoadingView: view hidden", synced);
                Assert.Contains(Text("CampaignListView/1/0", "Herbst"), synced);

                // With no login stored, Mail's view has no banners to show.
                File.Delete(Path.Combine(AppFolder, "Login.xml"));
                // Switching away and back reloads Mail's view, which now hides the campaigns box.
                app.Step("click btnOutlookMac");
                Assert.Contains("boxCampaigns: view hidden", app.Step("click btnMailMac"));
            }
        }
    }
}
