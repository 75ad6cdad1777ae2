/*
 * Checks the two XML stores under the app folder directly, with no process and no registered
 * services. AppSettingsManager writes defaults on first read, and a new manager reads back what
 * was saved. LoginSessionManager counts a login as logged in only when the flag is set and at
 * least one valid address is stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Solsalor.BuisnessLogic;
using Solsalor.Core.Models;
using Xunit;

namespace Solsalor.Tests
{
    public class PersistenceTests : TempHome
    {
        [Fact]
        public void FirstReadWritesDefaultSettingsAndLaterReadsReturnWhatWasSaved()
        {
            var manager = new AppSettingsManager();

            var settings = manager.GetSettings();

            // The first read creates Settings.xml even though nothing was saved.
            Assert.True(File.Exists(Path.Combine(AppFolder, "Settings.xml")));

            settings.ApiUrl = "http://127.0.0.1:5099/api";
            settings.OutlookSignatures = new List<Signature> { new Signature { Title = "Sales", Id = "s1" } };
            manager.SaveSettings(settings);

            // A new manager reads from disk, so values outlive the instance that saved them.
            var again = new AppSettingsManager().GetSettings();
            Assert.Equal("http://127.0.0.1:5099/api", again.ApiUrl);
            Assert.Equal("Sales", Assert.Single(again.OutlookSignatures).Title);
        }

        [Fact]
        public void StoredLoginCountsAsLoggedInOnlyWithFlagAndValidAddress()
        {
            var manager = new LoginSessionManager();
            Assert.False(manager.IsLoggedIn());
            Assert.False(manager.IsIntroductionViewShown());

            var login = new Login { IsLoggedIn = true };
            manager.SaveLogin(login);
            // The flag without any address is still not logged in.
            Assert.False(manager.IsLoggedIn());

            login.ValidMailAdresses.Add(new MailAccount { EMail = "anna@example.org", UserName = "Anna Berg" });
            login.IsLoggedIn = false;
            manager.SaveLogin(login);
            // An address without the flag is not logged in either.
            Assert.False(manager.IsLoggedIn());

            login.IsLoggedIn = true;
            login.IsIntroductionViewShown = true;
            login.Islocked = true;
            login.LastSync = new DateTime(2026, 12, 1, 9, 30, 15);
            // Both are now set, and the lock, introduction and last-sync values must come back
            // unchanged.
            manager.SaveLogin(login);

            Assert.True(manager.IsLoggedIn());
            Assert.True(manager.IsIntroductionViewShown());
            var stored = manager.GetLogin();
            Assert.True(stored.Islocked);
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 15), stored.LastSync);
            Assert.Equal("Anna Berg", stored.ValidMailAdresses[0].UserName);
        }
    }
}
