using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Claunia.PropertyList;
using MvvmCross.Platform;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solsalor.Tests
{
    /// <summary>
    /// Gives each test a fresh temporary HOME and an empty container, and the stand-ins' inputs: the
    /// signature server (on a free port, with a copy of the example data in HOME) and the osascript
    /// replies that play Mail and Outlook. Deletes HOME afterwards.
    /// </summary>
    public abstract class TempHome : IDisposable
    {
        protected const string AccountId = "0A1B2C3D-4E5F-4A6B-8C7D-9E0F1A2B3C4D";
        protected const string Erika = "erika.muster@firma.example";
        protected const string Info = "info@firma.example";
        protected const string LoginItem = "every login item\tSolsalor";

        readonly string previousHome = Environment.GetEnvironmentVariable("HOME");
        int port;

        protected TempHome()
        {
            Home = Path.Combine(Path.GetTempPath(), "solsalor-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Home, "Library"));
            Environment.SetEnvironmentVariable("HOME", Home);
            Mvx.ClearAll();
        }

        protected string Home { get; }

        protected string AppFolder => Path.Combine(Home, "Library", "solsalor");

        protected IDisposable Server { get; private set; }

        protected string DataFile => Path.Combine(Home, "server-data.json");

        protected string LogPath => Path.Combine(Home, "Library", "osascript.log");

        /// <summary>The scripts osascript got, each followed by "--> answer".</summary>
        protected string ScriptLog => File.Exists(LogPath) ? File.ReadAllText(LogPath) : string.Empty;

        protected void Replies(params string[] lines) => File.WriteAllLines(Path.Combine(Home, "Library", "osascript-replies"), lines);

        /// <summary>Starts the server stand-in (again on the same port) and returns its URL.</summary>
        protected string StartServer()
        {
            if (port == 0)
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, "example-data.json"), DataFile);
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                port = ((IPEndPoint)listener.LocalEndpoint).Port;
                listener.Stop();
            }
            Server = SignatureServerStandIn.Server.Start(port, DataFile);
            return $"http://127.0.0.1:{port}/api/easysync/v2";
        }

        /// <summary>Changes the example data's one account for the server's next answers.</summary>
        protected void ChangeAccount(Action<JObject> change)
        {
            var data = JObject.Parse(File.ReadAllText(DataFile));
            change((JObject)data["accounts"][0]);
            File.WriteAllText(DataFile, data.ToString());
        }

        /// <summary>Mail's account script answers with this account and its addresses.</summary>
        protected static string MailAccounts(params string[] addresses) => "email addresses\t{\"" + AccountId + ":" + string.Join(";", addresses) + "\"}";

        /// <summary>Mail's version folder (named by PersistenceInfo.plist) with one account in AccountsMap.plist.</summary>
        protected string MailSignatures()
        {
            var folder = Path.Combine(Home, "Library", "Mail", "V10", "MailData", "Signatures");
            Directory.CreateDirectory(folder);
            var persistence = new NSDictionary();
            persistence.Add("LastUsedVersionDirectoryName", "V10");
            PropertyListParser.SaveAsXml(persistence, new FileInfo(Path.Combine(Home, "Library", "Mail", "PersistenceInfo.plist")));
            var account = new NSDictionary();
            account.Add("Signatures", new NSArray());
            var accounts = new NSDictionary();
            accounts.Add(AccountId, account);
            PropertyListParser.SaveAsXml(accounts, new FileInfo(Path.Combine(folder, "AccountsMap.plist")));
            return folder;
        }

        protected static IEnumerable<string> Names(string folder) =>
            ((NSArray)PropertyListParser.Parse(Path.Combine(folder, "AllSignatures.plist"))).Select(d => ((NSDictionary)d)["SignatureName"].ToString());
        public virtual void Dispose()
        {
            Server?.Dispose();
            Environment.SetEnvironmentVariable("HOME", previousHome);
            try { Directory.Delete(Home, true); } catch (IOException) { }
        }
    }
}
