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

            Assert.True(File.Exists(Path.Combine(AppFolder, "Settings.xml")));
            Assert.Equal(120, settings.SyncTimer);
            Assert.Equal(new SolsalorSettings().ApiUrl, settings.ApiUrl);

            settings.ApiUrl = "http://127.0.0.1:5099/api";
            settings.OutlookSignatures = new List<Signature> { new Signature { Title = "Sales", Id = "s1" } };
            manager.SaveSettings(settings);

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
            Assert.False(manager.IsLoggedIn());

            login.ValidMailAdresses.Add(new MailAccount { EMail = "anna@example.org", UserName = "Anna Berg" });
            login.IsLoggedIn = false;
            manager.SaveLogin(login);
            Assert.False(manager.IsLoggedIn());

            login.IsLoggedIn = true;
            login.IsIntroductionViewShown = true;
            login.Islocked = true;
            login.LastSync = new DateTime(2026, 12, 1, 9, 30, 15);
            manager.SaveLogin(login);

            Assert.True(manager.IsLoggedIn());
            Assert.True(manager.IsIntroductionViewShown());
            var stored = manager.GetLogin();
            Assert.True(stored.Islocked);
            Assert.Equal(new DateTime(2026, 12, 1, 9, 30, 15), stored.LastSync);
            Assert.Equal("Anna Berg", stored.ValidMailAdresses[0].UserName);
        }

        [Fact]
        public void MappingsReadBackWhatWasSaved()
        {
            new AppSettingsManager().GetSettings();
            var manager = new SignatureManager();
            Assert.Empty(manager.GetMappings());

            manager.SaveMappings(new List<Mapping> { new Mapping { Id = "m1", SignatureId = "s1", EmailClient = "AppleMail", Type = MappingType.Campaign, MappingFilename = "Sales_1" } });

            var mapping = Assert.Single(manager.GetMappings());
            Assert.Equal(MappingType.Campaign, mapping.Type);
            Assert.Equal("Sales_1", mapping.MappingFilename);
        }
    }
}
