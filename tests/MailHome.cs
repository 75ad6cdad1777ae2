using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Claunia.PropertyList;
using MvvmCross.Platform;
using Solsalor.BuisnessLogic;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Data.Mac;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Data.Mac.Native;

namespace Solsalor.Tests
{
    /// <summary>A fresh HOME with the program's classes registered as Setup.InitializeIoC joins them; the osascript stand-in plays Mail and Outlook from HOME/Library/osascript-replies.</summary>
    public abstract class MailHome : TempHome
    {
        protected const string AccountId = "0A1B2C3D-4E5F-4A6B-8C7D-9E0F1A2B3C4D";

        readonly TextWriter previousOut = Console.Out;
        readonly TextReader previousIn = Console.In;
        protected readonly StringWriter output = new StringWriter();

        protected MailHome()
        {
            Console.SetOut(output);
            Console.SetIn(new StringReader(""));
            Mvx.LazyConstructAndRegisterSingleton<INetworkClient, MacNetworkClient>();
            Mvx.LazyConstructAndRegisterSingleton<IAppleScripter, AppleScripter>();
            Mvx.LazyConstructAndRegisterSingleton<IAppContext, Solsalor.Core.Models.AppContext>();
            Mvx.LazyConstructAndRegisterSingleton<ILoginSessionManager, LoginSessionManager>();
            Mvx.LazyConstructAndRegisterSingleton<ISignatureServer, SignatureServer>();
            Mvx.LazyConstructAndRegisterSingleton<ISyncService, SyncService>();
            Mvx.LazyConstructAndRegisterSingleton<IHelperService, HelperService>();
            Mvx.LazyConstructAndRegisterSingleton<ISignatureManager, SignatureManager>();
            Mvx.LazyConstructAndRegisterSingleton<IEmailClientProvider, MacEmailClientProvider>();
            Mvx.LazyConstructAndRegisterSingleton<ISyncTimer, SyncTimer>();
            Mvx.LazyConstructAndRegisterSingleton<ILanguageHelper, LanguageHelper>();
            Mvx.LazyConstructAndRegisterSingleton<IAppSettingsManager, AppSettingsManager>();
            Mvx.LazyConstructAndRegisterSingleton<IAlertHelper, AlertHelper>();
            var settings = Mvx.Resolve<IAppSettingsManager>().GetSettings();
            var appContext = Mvx.Resolve<IAppContext>();
            appContext.Settings = new Dictionary<string, string>();
            appContext.ApiUrl = settings.ApiUrl;
        }

        public override void Dispose()
        {
            Console.SetOut(previousOut);
            Console.SetIn(previousIn);
            base.Dispose();
        }

        protected string Library => Path.Combine(Home, "Library");

        /// <summary>Mail's account script answers with this account and its addresses.</summary>
        protected static string MailAccounts(params string[] addresses) => "email addresses\t{\"" + AccountId + ":" + string.Join(";", addresses) + "\"}";

        /// <summary>Mail's version folder (named by PersistenceInfo.plist) with one account in AccountsMap.plist.</summary>
        protected string MailSignatures()
        {
            var folder = Path.Combine(Library, "Mail", "V10", "MailData", "Signatures");
            Directory.CreateDirectory(folder);
            var persistence = new NSDictionary();
            persistence.Add("LastUsedVersionDirectoryName", "V10");
            PropertyListParser.SaveAsXml(persistence, new FileInfo(Path.Combine(Library, "Mail", "PersistenceInfo.plist")));
            var account = new NSDictionary();
            account.Add("Signatures", new NSArray());
            var accounts = new NSDictionary();
            accounts.Add(AccountId, account);
            PropertyListParser.SaveAsXml(accounts, new FileInfo(Path.Combine(folder, "AccountsMap.plist")));
            return folder;
        }

        protected static IEnumerable<string> Names(string folder) =>
            ((NSArray)PropertyListParser.Parse(Path.Combine(folder, "AllSignatures.plist"))).Select(d => ((NSDictionary)d)["SignatureName"].ToString());
    }
}
