/*
 * Exercises the mail-client classes in the test's own process. SignatureManager gets a client
 * resolved from the provider that MailHome registers. Each test then checks what lands on disk
 * (Apple Mail signature files and AccountsMap.plist), which scripts were sent (ScriptLog) and what
 * the manager's mappings report. Script answers come from Replies, set before the call that runs
 * the script. Alerts go to the console that MailHome captures, so they can be read back from
 * output and answered through Console.In.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Claunia.PropertyList;
using MvvmCross.Platform;
using Solsalor.BuisnessLogic;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using Solsalor.Data.Mac;
using Xunit;

namespace Solsalor.Tests
{
    /// <summary>Apple Mail and Outlook through the provider, SignatureManager and the Native classes as Setup joins them; the osascript stand-in plays Mail and Outlook from HOME/Library/osascript-replies.</summary>
    public class MailClientTests : MailHome
    {
        /// <summary>
        /// Each call builds a new manager and sets EmailClient to the client found by id,
        /// "AppleMail" or "MacOutlook". Callers keep the returned manager so later calls see the
        /// same client.
        /// </summary>
        SignatureManager ManagerFor(string clientId) =>
            new SignatureManager { EmailClient = Mvx.Resolve<IEmailClientProvider>().GetClientForId(clientId) };

        /// <summary>
        /// The snippet is the title wrapped in a paragraph, so assertions can find content by
        /// title. The defaults flag sets both the new-mail and reply default together.
        /// </summary>
        static Signature Sig(string id, string title, string email = null, bool defaults = false) =>
            new Signature { Id = id, Title = title, Snippet = "<p>" + title + "</p>", Email = email, IsDefaultNewMail = defaults, IsDefaultResponseMail = defaults };

        [Fact]
        public void AppleMailGetsTheServersSignaturesAsFilesMappedToTheirAccount()
        {
            // The accounts reply has two addresses, and only one of them matches a signature
            // below.
            var folder = MailSignatures();
            Replies(MailAccounts("anna@example.org", "anna.berg@example.org"));
            var manager = ManagerFor("AppleMail");

            manager.CreateSignatures(new List<Signature> { Sig("s1", "Sales", "anna@example.org"), Sig("s2", "Support") }, false, false);

            // Each signature is written as a file named after its id, holding its snippet.
            Assert.Contains("<p>Sales</p>", File.ReadAllText(Path.Combine(folder, "s1.mailsignature")));
            Assert.True(File.Exists(Path.Combine(folder, "s2.mailsignature")));
            Assert.Equal(new[] { "Sales", "Support" }, Names(folder));
            var accounts = (NSDictionary)PropertyListParser.Parse(Path.Combine(folder, "AccountsMap.plist"));
            // Only s1 carries an address that matches a Mail account, so only s1 appears in that
            // account's Signatures array. s2, which has no address, is linked to no account.
            Assert.Equal("s1", Assert.Single((NSArray)((NSDictionary)accounts[AccountId])["Signatures"]).ToString());
            // Mappings keep the order of the input list.
            Assert.Equal(new[] { "Sales", "Support" }, manager.GetMappings().Select(m => m.Title));
        }

        [Fact]
        public void AppleMailKeepsToTheLocalFolderUntilICloudHasAVersionLinksAnAccountWithoutSignaturesAndWritesAFailedSignatureAgain()
        {
            var folder = MailSignatures();
            // An iCloud Mail data folder with no version inside must not draw writing away from
            // the local folder.
            Directory.CreateDirectory(Path.Combine(Home, "Library", "Mobile Documents", "com~apple~mail", "Data"));
            // An existing account entry under AccountId with no Signatures key, to be linked on
            // the write.
            var account = new NSDictionary();
            account.Add("AccountURL", "imap://anna@example.org");
            var accounts = new NSDictionary();
            accounts.Add(AccountId, account);
            PropertyListParser.SaveAsXml(accounts, new FileInfo(Path.Combine(folder, "AccountsMap.plist")));
            Replies(MailAccounts("anna@example.org"));
            // A directory named like s1's file makes the first write fail.
            var blocked = Directory.CreateDirectory(Path.Combine(folder, "s1.mailsignature"));
            var signatures = new List<Signature> { Sig("s1", "Sales", "anna@example.org") };

            ManagerFor("AppleMail").CreateSignatures(signatures, false, false);
            blocked.Delete();
            // After the block is removed, the second run must write s1 and link it. A failed
            // signature is therefore not treated as done.
            ManagerFor("AppleMail").CreateSignatures(signatures, false, false);

            Assert.Contains("<p>Sales</p>", File.ReadAllText(Path.Combine(folder, "s1.mailsignature")));
            accounts = (NSDictionary)PropertyListParser.Parse(Path.Combine(folder, "AccountsMap.plist"));
            Assert.Equal("s1", Assert.Single((NSArray)((NSDictionary)accounts[AccountId])["Signatures"]).ToString());
        }

        [Fact]
        public void OutlookGetsTheServersSignaturesAndTheirAccountsDefaults()
        {
            var manager = ManagerFor("MacOutlook");

            manager.CreateSignatures(new List<Signature> { Sig("s1", "Sales", "anna@example.org", true), Sig("s2", "Support") }, false, false);

            // Outlook signatures are made by script from name and HTML content.
            Assert.Contains("make new signature with properties {name:\"Sales\", content:\"<p>Sales</p>\"}", ScriptLog);
            Assert.Contains("{name:\"Support\", content:\"<p>Support</p>\"}", ScriptLog);
            // The default signature's address selects the exchange accounts that have it; both the
            // default and the reply signature are then set to that signature.
            Assert.Contains("(every exchange account whose email address is \"anna@example.org\")", ScriptLog);
            Assert.Contains("if \"Sales\" is not \"\" then set default signature of theAccount to (first signature whose name is \"Sales\")", ScriptLog);
            Assert.Contains("if \"Sales\" is not \"\" then set reply signature of theAccount to (first signature whose name is \"Sales\")", ScriptLog);
            // For Outlook, a mapping's file name is the signature's name.
            Assert.Equal(new[] { "Sales", "Support" }, manager.GetMappings().Select(m => m.MappingFilename));
        }

        [Fact]
        public void SignaturesOfTheSameTitleGetNumberedNames()
        {
            var manager = ManagerFor("MacOutlook");

            manager.CreateSignatures(new List<Signature> { Sig("s1", "Sales"), Sig("s2", "Sales"), Sig("s3", "Sales") }, false, false);

            // Same titles: the first keeps the title and later ones get _1 and _2 in input order.
            // The script uses the numbered name while the content stays unchanged.
            Assert.Equal(new[] { "Sales", "Sales_1", "Sales_2" }, manager.GetMappings().Select(m => m.MappingFilename));
            Assert.Contains("{name:\"Sales_2\", content:\"<p>Sales</p>\"}", ScriptLog);
        }

        [Fact]
        public void BannerGoesIntoTheChosenOutlookSignature()
        {
            var campaign = new Campaign { Id = "c1", Title = "Fair", Snippet = "<img src='fair.png'>" };
            // Outlook answers with two signature names, so GetSignatures()[0] is the one named
            // Personal.
            Replies("name of every signature\t{\"Personal\", \"Sales\"}");
            var outlook = ManagerFor("MacOutlook");

            // The campaign snippet is appended to that signature's existing content, and the call
            // reports true.
            Assert.True(outlook.CreateCampaign(outlook.EmailClient.GetSignatures()[0], campaign));

            Assert.Contains("set theSignature to first signature whose name is \"Personal\"", ScriptLog);
            Assert.Contains("(content of theSignature) & \"<img src='fair.png'>\"", ScriptLog);
            var mapping = Assert.Single(outlook.GetMappings());
            // A single campaign mapping links the campaign id to the signature's name.
            Assert.Equal(("c1", "Personal", MappingType.Campaign), (mapping.Id, mapping.SignatureId, mapping.Type));
        }

        [Fact]
        public void AddressesAreReadFromBothClients()
        {
            // Outlook answers with name:address pairs. The second pair has a space after the
            // colon, yet its address is expected back without it.
            Replies(MailAccounts("anna@example.org", "anna.berg@example.org"), "set email_accounts\t{\"Anna Berg:anna@example.org\", \"Work: anna@work.example\"}");
            var provider = Mvx.Resolve<IEmailClientProvider>();
            // Until GetOutlookEmail runs, Outlook has no addresses, so reading happens only in
            // that call.
            Assert.Empty(provider.GetClientForId("MacOutlook").GetEmailAdresses());

            provider.GetOutlookEmail();

            Assert.Equal(new[] { "anna@example.org", "anna@work.example" }, provider.GetClientForId("MacOutlook").GetEmailAdresses());
            Assert.Equal(new[] { "anna@example.org", "anna.berg@example.org" }, provider.GetClientForId("AppleMail").GetEmailAdresses());
        }

        [Fact]
        public void ScriptErrorBringsTheRightsAlertOnceAndKeepsWhatWasRead()
        {
            // Both Mail's address script and Outlook's script fail with a not-authorized error.
            Replies("email addresses\terror:Not authorized to send Apple events to Mail. (-1743)",
                "Microsoft Outlook\terror:Not authorized to send Apple events to Microsoft Outlook. (-1743)");
            var settingsManager = Mvx.Resolve<IAppSettingsManager>();
            var settings = settingsManager.GetSettings();
            settings.OutlookMailAdresses = "anna@example.org";
            settings.OutlookSignatures = new List<Signature> { new Signature { Id = "Sales", Title = "Sales" } };
            settingsManager.SaveSettings(settings);
            // Answers the alert with button 2.
            Console.SetIn(new StringReader("2\n"));
            var provider = Mvx.Resolve<IEmailClientProvider>();
            var mail = provider.GetClientForId("AppleMail");
            var outlook = (OutlookApi)provider.GetClientForId("MacOutlook");

            Assert.Empty(mail.GetEmailAdresses());
            // A second read of Mail's addresses is also empty and does not throw.
            Assert.Empty(mail.GetEmailAdresses());
            outlook.GetOutlookEmail();
            // Outlook's signatures come from the stored settings when its script fails.
            Assert.Equal("Sales", Assert.Single(outlook.GetSignatures()).Title);

            var text = output.ToString();
            // Two alerts are expected, each printing one button list that starts with "  1) "; a
            // repeated read brings no new alert.
            Assert.Equal(2, Regex.Matches(text, @"  1\) ").Count);
            // The Outlook rights text and the help page each appear once.
            Assert.Single(Regex.Matches(text, "automation of Microsoft Outlook. Please"));
            Assert.Single(Regex.Matches(text, "Open: https://help.docs-portal.example/"));
            // The stored Outlook address stays as read before the failure.
            Assert.Equal(new[] { "anna@example.org" }, outlook.GetEmailAdresses());
        }
    }
}
