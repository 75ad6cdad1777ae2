/*
 * Starts the program as its own process in a fresh HOME for each test and drives its console
 * through AppProcess. It checks which window comes first for each stored login, how the login sync
 * handles a server that is down and then back, the path through the user guide and introduction,
 * the login-item registration, and the trial-over message. State is written with
 * LoginSessionManager before a process starts, because each start reads it afresh. Script replies
 * are set with Replies before the step that runs the script. Alerts are answered by sending a
 * button number at the "Button number: " prompt.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using I18NPortable;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Models;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>The program's start from MainClass on the stand-in host: the first screens and the main window's frame.</summary>
    public class AppStartTests : AppHome
    {
        /// <summary>
        /// Writes the Login that the next AppProcess reads. Only the introduction and lock flags
        /// vary between calls; the admin address stays fixed so the trial-over test can find it in
        /// the script log.
        /// </summary>
        static void SaveLogin(bool introductionShown, bool locked = false)
            => new LoginSessionManager().SaveLogin(new Login { IsIntroductionViewShown = introductionShown, Islocked = locked, AdminEmail = "it@firma.example" });

        /// <summary>
        /// Returns the text up to the first prompt. Dispose then closes the program's input and
        /// waits up to 20 seconds before killing it.
        /// </summary>
        static string FirstScreen(string home)
        {
            using (var app = new AppProcess(home))
                return app.Step();
        }

        [Fact]
        public void FirstScreenFollowsStoredLogin()
        {
            // With no Login stored at all, the program opens StartupView.
            Assert.Contains("window StartupView", FirstScreen(Home));

            SaveLogin(introductionShown: false);
            // Each FirstScreen call starts a new process, so the login saved just before it takes
            // effect. An introduction not yet shown leads to the user guide.
            Assert.Contains("window UserGuideFirstView", FirstScreen(Home));

            SaveLogin(introductionShown: true, locked: true);
            // A locked login whose introduction was shown opens the trial-over window instead.
            Assert.Contains("window TrialOverView", FirstScreen(Home));
        }

        [Fact]
        public void LoginSyncShowsServerAlertThenOpensMainWindow()
        {
            using (var app = new AppProcess(Home))
            {
                Assert.Contains("window StartupView", app.Step());
                // LogoButton reveals the app folder; the trailing newline makes the match stop
                // exactly at the folder path.
                Assert.Contains("Reveal: " + AppFolder + "\n", app.Step("click LogoButton"));
                // The accounts reply is set now so the later, successful sync finds Mail's
                // accounts. Disposing the server makes the first sync fail.
                Replies(LoginItem, MailAccounts(Erika));
                Server.Dispose();

                // The failed sync shows the no-connection alert, and answering button 1 returns to
                // StartupView.
                Assert.Contains("Login_MessageBox_NoConnection".Translate(), app.Step("click btnSync"));
                Assert.Contains("window StartupView", app.Step("1"));

                // With the server back, the next sync logs in and MainView replaces StartupView.
                // It shows the user's name, initials, an HH:mm sync time and the connected Mail
                // icon.
                StartServer();
                var main = app.Step("click btnSync");
                Assert.DoesNotContain("window StartupView", main);
                Assert.Contains("window MainView \"Solsalor\"", main);
                Assert.Contains("lblUser: text \"Erika Muster\"", main);
                Assert.Contains("lblInitialView/0: text \"EM\"", main);
                Assert.Matches("lblLastSyncDateTime: text \"\\d\\d:\\d\\d\"", main);
                Assert.Contains("imageViewAppleMail: image Connected Icon", main);
                Assert.Contains("OverviewBackgroundView: view selected", main);
                // The summary is escaped as the window dump prints it, with each newline written
                // as backslash-n.
                Assert.Contains("lblSummary: text \"" + "Overview_Summary".Translate("Erika").Replace("\n", "\\n") + "\"", main);
            }
        }

        /// <summary>Starts on the user guide, goes through it and the introduction, and returns what Done shows.</summary>
        string GuideThroughIntroductionToDone()
        {
            using (var app = new AppProcess(Home))
            {
                // The first screen shows the guide's first part while its second part stays
                // hidden.
                Assert.Contains("SecondView: view hidden", app.Step());
                Assert.Contains("FirstView: view hidden", app.Step("click PermissionsBox"));
                var clicked = DateTime.UtcNow;
                Assert.Contains("window IntroductionView", app.Step("click UnderstandBox"));
                // IntroductionView appears only after at least ten seconds have passed since
                // UnderstandBox was clicked.
                Assert.True(DateTime.UtcNow - clicked >= TimeSpan.FromSeconds(10));
                app.Step("click Btn_Next");
                app.Step("click Btn_Next");
                // The third Next click ends the introduction, and what it returns is what Done
                // shows.
                return app.Step("click Btn_Next");
            }
        }

        [Fact]
        public void UserGuideLeadsThroughIntroductionToLogin()
        {
            SaveLogin(introductionShown: false);
            var login = GuideThroughIntroductionToDone();
            Assert.Contains("window StartupView", login);
            Assert.DoesNotContain("window IntroductionView", login);
            // Done records that the introduction was shown.
            Assert.True(new LoginSessionManager().GetLogin().IsIntroductionViewShown);

            // With the user logged in by the timer's first sync, Done opens the main window, visible.
            SaveLogin(introductionShown: false);
            Replies(LoginItem, MailAccounts(Erika));
            Assert.Contains("window MainView", GuideThroughIntroductionToDone());
        }

        [Fact]
        public void StartRegistersLoginItemAndAlertsWhereThatFails()
        {
            // With no replies, the test expects the login-item script to fail, so the
            // ERROR_AUTOSTART alert comes before the first window.
            Replies();
            using (var app = new AppProcess(Home))
            {
                Assert.Contains("ERROR_AUTOSTART".Translate(), app.Step());
                Assert.Contains("window StartupView", app.Step("1"));
            }
            // The log must hold a login-item entry whose path is the build folder, with or without
            // quotes, and whose name starts with Solsalor.
            Assert.Matches("make login item at end with properties {path:\"?" + Regex.Escape(System.AppContext.BaseDirectory) + "\"?, name:\"?Solsalor", ScriptLog);
        }

        [Fact]
        public void TrialOverSendsMessageToAdmin()
        {
            SaveLogin(introductionShown: true, locked: true);
            using (var app = new AppProcess(Home))
            {
                Assert.Contains("MsgBtn: button", app.Step());
                app.Step("click MsgBtn");
            }
            // After the process ends, the script log holds a new outgoing message addressed to the
            // stored admin address.
            Assert.Contains("make new outgoing message", ScriptLog);
            Assert.Contains("--> it@firma.example", ScriptLog);
        }
    }
}
