/*
 * Reads and writes Mail's signature store on macOS: signature bodies as .mailsignature files, the
 * index AllSignatures.plist, the account-to-signature map AccountsMap.plist and Mail's preferences
 * plist. GetSignatureFolder picks the target folder, preferring the iCloud Mail data folder unless
 * the settings or the caller turn that off. When iCloud is found, CreateOrUpdateSignature and
 * CheckSignatureList also write to the local folder. CreateOrUpdateSignature writes a body file
 * and adds an entry to the list the caller passes in; SetDefaultSignatures hands that list to
 * CheckSignatureList, which registers each entry in the index and links it to accounts with a
 * matching address. Account addresses come from a bundled script run through the scripter and
 * parsed with regular expressions.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Solsalor.Core;
using Solsalor.Core.Models;
using Solsalor.Core.Helper;
using MvvmCross.Platform;
using Solsalor.Core.Interfaces;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Data.Mac.AppleMail;
using Claunia.PropertyList;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.Core;
using System.Threading.Tasks;
using I18NPortable;

namespace Solsalor.Data.Mac
{
    /// <summary>
    /// API for "Apple Mail" interaction on Mac
    /// </summary>
    public class AppleMailApi : IEmailClient
    {
        #region Properties
        /// <summary>
        /// Constant in witch folder iCloud store signatures
        /// </summary>
        const string iCloudFolderConstant = "Library/Mobile Documents/com~apple~mail/Data";

        /// <summary>
        /// Runs scripts and shell commands: the account address query, the admin mail script, and
        /// the pkill/open pair that restarts Mail around plist writes.
        /// </summary>
        private readonly IAppleScripter scripter;
        private readonly IAlertHelper alertHelper;

        private readonly IHelperService helperService;
        private readonly IAppSettingsManager settingsManager;
        private readonly ILanguageHelper languageHelper;

        /// <summary>
        /// Set the first time CreateOrUpdateSignature catches an UnauthorizedAccessException, so
        /// the write-rights alert appears at most once per instance; nothing here resets it.
        /// </summary>
        private bool appleMailWriteRightsErrorWasShown;
        /// <summary>
        /// Same once-only guard for the automation-rights alert raised by GetAccountMapping when
        /// the script reports an error.
        /// </summary>
        private bool scriptRightsErrorWasShown;

        /// <summary>
        /// The app context.
        /// </summary>
        public IAppContext AppContext { get; set; }


        /// <summary>
        /// Identifier in settings
        /// </summary>
        public string ID => "AppleMail";


        /// <summary>
        /// Return false, because the signatures of Apple mail are used also on campaigns. The signature will be read from the campaign itself
        /// </summary>
        public bool CantCampaigns => false;
        #endregion

        /// <summary>
        /// API for "Apple Mail" interaction on Mac
        /// </summary>
        /// <param name="appContext">The application context.</param>
        public AppleMailApi(IAppContext appContext, IAppleScripter scripter, IAlertHelper alertHelper, IHelperService helperService, IAppSettingsManager settingsManager, ILanguageHelper languageHelper)
        {
            this.settingsManager = settingsManager;
            this.languageHelper = languageHelper;
            this.helperService = helperService;
            this.alertHelper = alertHelper;

            this.scripter = scripter;
            AppContext = appContext;
        }

        /// <summary>
        /// Return the folder in which the signatures are stored
        /// </summary>
        public string GetSignatureFolder(bool ignoreICloud = false)
        {
            // Every path built by this class starts from the HOME environment variable.
            var folder = Environment.GetEnvironmentVariable("HOME");

            // if ignore icloud set, its a special case and need to store it as non icloud
            if (settingsManager.GetSettings().IgnoreICloud)
            {
                // The settings flag overrides the argument, so even GetSignatureFolder(false)
                // returns the local folder while IgnoreICloud is set.
                ignoreICloud = true;
            }

            if (CheckForiCloud() && !ignoreICloud)
            {
                folder = Path.Combine(folder, iCloudFolderConstant);

                // Takes the last subfolder by string order, e.g. with "V3" and "V4" present, "V4"
                // is used. CheckForiCloud has already confirmed that at least one subfolder
                // exists, so Last() has something to return.
                folder = Directory.GetDirectories(folder).OrderBy(d => d).Last();
            }
            else
            {
                folder = Path.Combine(folder, "Library/Mail/");

                try
                {
                    // PersistenceInfo.plist names the version folder Mail last used. If its
                    // LastUsedVersionDirectoryName holds "V5", the folder becomes
                    // Library/Mail/V5/.
                    var persistenceInfo = PropertyListParser.Parse(new FileInfo(Path.Combine(folder, "PersistenceInfo.plist")));
                    var lastUsed = ((NSDictionary)persistenceInfo).ObjectForKey("LastUsedVersionDirectoryName").ToString();

                    folder = Path.Combine(folder, lastUsed + "/");
                }
                catch(Exception e)
                {
                    // On a missing or unreadable plist only the stack trace is printed and the
                    // folder stays Library/Mail/, so the result becomes
                    // Library/Mail/MailData/Signatures.
                    Console.WriteLine(e.StackTrace);
                }
            }

            // The folder does not contain iCloud
            // Dictionary: Library/Mail/MAJOR_VERSION/ACCOUNT_GUID/Messages/Signatures/
            // Direcotry: Library/Mail/MAJOR_VERSION/MailData/Signatures/*.mailsignature
            if (!CheckForiCloud() || ignoreICloud)
            {
                // The local layout keeps signatures under MailData; on the iCloud path, Signatures
                // sits directly under the chosen version folder.
                folder = Path.Combine(folder, "MailData");
            }

            folder = Path.Combine(folder, "Signatures");
            // Creating the folder here lets later FileStream writes into it succeed on a first
            // run, so calling this getter can change the disk.
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            Mvx.Trace(MvxTraceLevel.Diagnostic, "Apple Mail - Use signature folder: " + folder);
            return folder;
        }

        /// <summary>
        /// Check for iCloud implemented or not: Mail's iCloud data folder holds a version folder
        /// </summary>
        public bool CheckForiCloud()
        {
            var folder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), iCloudFolderConstant);
            // Both conditions are needed: an existing but empty iCloud folder counts as no iCloud,
            // which keeps the Last() call in GetSignatureFolder from running on an empty set.
            return Directory.Exists(folder) && Directory.GetDirectories(folder).Any();
        }

        /// <summary>
        /// Create or update signature
        /// </summary>
        public (List<SignatureMapping>, bool) CreateOrUpdateSignature(Mapping mapping, Signature signature, bool hardSync, bool isDiagnosis, List<SignatureMapping> sm = null)
        {
            // The mapping's Id is used as the signature's unique id in the index and as the base
            // of its file name; an empty Id gets a new one below.
            var id = mapping.Id;
            if (sm == null)
            {
                sm = new List<SignatureMapping>();
            }

            try
            {
                // Check hash
                var newHash = HashHelper.GetHash(signature.GetHashValue());
                // When the hash is unchanged and hardSync is off, nothing is written, but the
                // entry is still added so SetDefaultSignatures sees every signature, not only
                // changed ones.
                if (mapping.Hash == newHash && !hardSync)
                {
                    Mvx.Trace("Signature " + signature.Id + " already exist with hash " + mapping.Hash);
                    sm.Add(new SignatureMapping { Name = id, SignatureObject = signature});
                    return (sm, false);
                }

                if (string.IsNullOrEmpty(id))
                {
                    // Format "D" gives 36 characters with hyphens, e.g.
                    // 3f2504e0-4f89-11d3-9a0c-0305e82c3301, which then names the file
                    // 3f2504e0-4f89-11d3-9a0c-0305e82c3301.mailsignature.
                    id = Guid.NewGuid().ToString("D");
                }
               
                // Id and Filename are stored on the caller's mapping before the write, so they
                // stay set even when the write below throws.
                mapping.Id = id;
                mapping.Filename = id + ".mailsignature";

                // Create signature HTML snippet (File to load in apple mail )
                var file = "Content-Transfer-Encoding: 7bit\n" +
                    "Content-Type: text/html;\n" +
                    "charset=us-ascii\n" +
                    "Message-Id: <DF5CE8D6-D75D-41F6-9B1F-E178D1115222@lan>\n" +
                    "Mime-Version: 1.0 (Mac OS X Mail 7.2 \\(1874\\))\n\n" +
                    signature.Snippet + signature.TrackingPixel + "\n";

                // The file text is a short MIME header, a blank line, then the snippet followed by
                // the tracking pixel.
                Mvx.Trace("Apple Mail - Creating signature for ID " + id + " and filename: " + mapping.Filename);

                // FileMode.Create truncates an existing file, so an update replaces the whole
                // body. UTF8Encoding(false) writes no byte-order mark, so the file starts directly
                // with the header text.
                using (var fs = new FileStream(Path.Combine(GetSignatureFolder(), mapping.Filename), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                using (var writer = new StreamWriter(fs, new System.Text.UTF8Encoding(false)))
                {
                    writer.Write(file);
                }

                if (CheckForiCloud())
                {
                    // With iCloud present, the write above went to the iCloud folder;
                    // GetSignatureFolder(true) is the local folder, so the same body is written
                    // there too.
                    using (var fs = new FileStream(Path.Combine(GetSignatureFolder(true), mapping.Filename), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    using (var writer = new StreamWriter(fs, new System.Text.UTF8Encoding(false)))
                    {
                        writer.Write(file);
                    }
                }

                // The hash is kept only once the files are written, so a failed write is tried again.
                mapping.Hash = newHash;
                Mvx.Trace("Apple Mail - Created signature for ID " + id + " and value: " + file);

                sm.Add(new SignatureMapping { Name = id, SignatureObject = signature});
            }
            catch (UnauthorizedAccessException ex)
            {
                // The log line at the end of this block still runs on every failure; only the
                // alert is limited to once.
                if (!appleMailWriteRightsErrorWasShown)
                {
                    appleMailWriteRightsErrorWasShown = true;

                    var result = 0;

                    // The app flag chooses between a fixed English message and the translated
                    // ERROR_RIGHT_APPLE_MAIL text; both offer the same two buttons.
                    if (App.IsMelvalinApp)
                    {
                        Mvx.Error($"Apple Mail - Melvalin hasn't write rights for the folder Apple Mail (Check Full Disk Permissions). : {ex}");
                        result = alertHelper.ShowAlert("Melvalin hasn't write rights for the folder Apple Mail. Please refresh or create these rights within the settings.\r\n\r\nHint: Sometimes it's needed to renew the right by remove and add it again.", new List<string> { "ERROR_OK".Translate(), "ERROR_MORE_INFORMATION".Translate() });
                    }
                    else
                    {
                        Mvx.Error($"Apple Mail - Solsalor hasn't write rights for the folder Apple Mail (Check Full Disk Permissions). : {ex}");
                        result = alertHelper.ShowAlert("ERROR_RIGHT_APPLE_MAIL".Translate(), new List<string> { "ERROR_OK".Translate(), "ERROR_MORE_INFORMATION".Translate() });
                    }

                    // A result of 1001 opens the help article. Its language path is "de" when the
                    // default language starts with "de" in any case, e.g. "de-AT", and "en" for
                    // anything else, e.g. "fr-FR".
                    if (result == 1001)
                    {
                        var culture = languageHelper.GetDefaultLanguage();

                        var path = "de";
                        if (!culture.ToLower().StartsWith("de", StringComparison.Ordinal))
                        {
                            path = "en";
                        }

                        var url = $"https://help.docs-portal.example/{path}/articles/2361575-zugriffsrechte-fur-easysync-mac-unter-macos-mojave";
                        helperService.OpenApp(url);
                    }
                }

                // The exception is not rethrown; the method falls through to return the list
                // without an entry for this signature.
                Mvx.Error($"Apple Mail - UnauthorizedAccessException: {ex}");

            }
            catch (Exception e)
            {
                // On any other failure the signature is also left out of sm, so
                // SetDefaultSignatures will neither register nor link it.
                Mvx.Error("Apple Mail - Error at create or update signature: " + e);
            }

            // Both catch paths end here, and the bool in the returned pair is false on every
            // return path of this method.
            return (sm, false);
        }

        /// <summary>
        /// Check for new signatures that uses a existing accountid
        /// </summary>
        private void CheckSignatureList(List<SignatureMapping> signatureMapping)
        {
            // Records whether the index or the account map changed; the files are rewritten and
            // Mail is restarted only when it is true.
            var needUpdate = false;
            var signaturesList = GetSignaturesList();

            var usedSignatures = new Dictionary<string, bool>();

            // Create signature file
            if (signaturesList == null)
            {
                // A missing AllSignatures.plist starts as an empty array, so the first run creates
                // the index from scratch.
                signaturesList = new NSArray();
            }

            // Check signatures
            foreach (var signatureMap in signatureMapping)
            {
                // Check if already exist
                var foundSignatures = signaturesList.FirstOrDefault(d => ((NSDictionary)d)["SignatureUniqueId"].ToString() == signatureMap.Name) as NSDictionary;

                // An id not yet in the index is added as a plain, non-rich entry with the
                // signature's title as its name.
                if (foundSignatures == null)
                {
                    var newSignature = new NSDictionary();
                    newSignature.Add("SignatureUniqueId", signatureMap.Name);
                    newSignature.Add("SignatureName", signatureMap.SignatureObject.Title);
                    newSignature.Add("SignatureIsRich", false);

                    foundSignatures = newSignature;

                    signaturesList.Add(foundSignatures);
                    needUpdate = true;
                }
                else
                {
                    if (!usedSignatures.ContainsKey(signatureMap.Name))
                    {
                        usedSignatures.Add(signatureMap.Name, false);
                    }

                    var nsSignatureName = new NSString(signatureMap.SignatureObject.Title);
                    // For an existing entry, only a changed title counts as an update; an equal
                    // title leaves the index untouched.
                    if (foundSignatures["SignatureName"].ToString() != nsSignatureName.ToString())
                    {
                        foundSignatures["SignatureName"] = new NSString(signatureMap.SignatureObject.Title);
                        needUpdate = true;
                    }
                }                
            }

            // A missing AccountsMap.plist gives an empty map, so no account links are made and
            // only index changes can set needUpdate.
            var accountsList = GetAccountsList() ?? new NSDictionary();

            foreach (var signatureMap in signatureMapping)
            {
                if (!string.IsNullOrWhiteSpace(signatureMap.SignatureObject.Email))
                {
                    // Connect with account
                    foreach (var account in accountsList)
                    {
                        // GetAccountForID reruns the address script on each call, so for example 3
                        // signatures with an address and 2 accounts lead to 6 script runs.
                        // Addresses are compared after ToLower on both sides, so case differences
                        // still match.
                        if (GetAccountForID(account.Key).Any(d => d.ToLower() == signatureMap.SignatureObject.Email.ToLower()))
                        {
                            // An account that has no Signatures array gets an empty one, so the id
                            // can be appended to it below.
                            var signatures = ((account.Value as NSDictionary)?.ObjectForKey("Signatures") as NSArray);
                            if (signatures == null)
                            {
                                signatures = new NSArray();
                                (account.Value as NSDictionary)?.Add("Signatures", signatures);
                            }
                            // The id is appended only when the account does not list it yet, which
                            // keeps repeated syncs from adding duplicates.
                            if (!signatures.Contains(signatureMap.Name))
                            {
                                (((account.Value as NSDictionary)?.ObjectForKey("Signatures") as NSArray))?.Add(signatureMap.Name);
                                needUpdate = true;

                                if (usedSignatures.ContainsKey(signatureMap.Name) && !usedSignatures[signatureMap.Name])
                                {
                                    usedSignatures[signatureMap.Name] = true;
                                }
                            }

                            // Save account for default signature, it need to be set later
                            signatureMap.AccountId = account.Key;
                        }
                    }
                }
            }

            // Nothing is written when no entry was added, renamed or linked.
            if (needUpdate)
            {
                var killed = false;
                // If Mail is running, the user is alerted, Mail is killed with pkill and a
                // one-second wait follows, so the plists are replaced while Mail is not running.
                if (helperService.IsRunning("com.apple.mail"))
                {
                    alertHelper.ShowAlert("Mail_Timer_Title".Translate(), new List<string> { "Mail_Timer_Restart".Translate() }, "Mail_Timer".Translate());

                    scripter.RunCmd("pkill", "Mail");
                    killed = true;

                    Task.Delay(1000).Wait();
                }

                // The whole index is rewritten as an XML plist; FileMode.Create truncates the old
                // file first.
                using (var file = new FileStream(Path.Combine(GetSignatureFolder(), "AllSignatures.plist"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    PropertyListParser.SaveAsXml(signaturesList, file);
                }

                if (CheckForiCloud())
                {
                    using (var file = new FileStream(Path.Combine(GetSignatureFolder(true), "AllSignatures.plist"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                    {
                        PropertyListParser.SaveAsXml(signaturesList, file);
                    }
                }

                // The account map is written only to the GetSignatureFolder(true) folder, the same
                // folder GetAccountsList reads from, so reads and writes stay paired.
                using (var file = new FileStream(Path.Combine(GetSignatureFolder(true), "AccountsMap.plist"), FileMode.Create, FileAccess.ReadWrite, FileShare.None))
                {
                    PropertyListParser.SaveAsXml(accountsList, file);
                }

                // Mail is reopened only if this call stopped it, after another one-second wait.
                if (killed)
                {
                    Task.Delay(1000).Wait();
                    scripter.RunCmd("open", "-a \"Mail\"");
                }
            }
        }

        /// <summary>
        /// Set the default signatures
        /// </summary>
        public bool SetDefaultSignatures(List<SignatureMapping> signatureMapping, bool isDiagnosis)
        {
            // A null list returns false without touching any file.
            if (signatureMapping == null)
            {
                return false;
            }

            // CheckSignatureList catches nothing, so its exceptions propagate to the caller;
            // otherwise the result is true.
            CheckSignatureList(signatureMapping);

            return true;
        }

        /// <summary>
        /// Extract the accountid from the mapping
        /// </summary>
        private List<string> GetAccountForID(string key)
        {
            // Runs the address script again on each call; a key the script did not report yields
            // an empty list, so any address match on it fails.
            var accounts = GetAccountMapping();

            if (accounts.ContainsKey(key))
            {
                return accounts[key];
            }

            return new List<string>();
        }

        /// <summary>
        /// Delete a signature by id
        /// </summary>
        public bool DeleteSignature(string identifier)
        {
            try
            {
                // A missing index makes signaturesList null, so the LINQ lookup below throws
                // ArgumentNullException and the catch returns false.
                var signaturesList = GetSignaturesList();

                var signature = (NSDictionary)signaturesList.FirstOrDefault(d => ((NSDictionary)d)["SignatureUniqueId"].ToString() == identifier);
                signaturesList.Remove(signature);

                // The index is rewritten only in the primary folder, while the body file is
                // removed from both folders below.
                using (var file = new FileStream(Path.Combine(GetSignatureFolder(), "AllSignatures.plist"), FileMode.Create, FileAccess.Write))
                {
                    PropertyListParser.SaveAsXml(signaturesList, file);
                }

                // A body file that is already gone is skipped rather than treated as an error.
                var fileInfo = Path.Combine(GetSignatureFolder(), identifier + ".mailsignature");
                if (File.Exists(fileInfo))
                {
                    File.Delete(fileInfo);
                }

                if (CheckForiCloud())
                {
                    var fileInfoiCloud = Path.Combine(GetSignatureFolder(true), identifier + ".mailsignature");
                    if (File.Exists(fileInfoiCloud))
                    {
                        File.Delete(fileInfoiCloud);
                    }
                }
            }
            catch (Exception e)
            {
                Mvx.Error("Apple Mail - Error at delete signature: " + e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Return all email adresses from all accounts
        /// </summary>
        public List<string> GetEmailAdresses()
        {
            // Flattens the addresses of all accounts; Distinct compares exactly, so addresses that
            // differ only in case stay separate.
            return GetAccountMapping().SelectMany(d => d.Value).Distinct().ToList();
        }

        private Dictionary<string, List<string>> GetAccountMapping()
        {
            var accountMapping = new Dictionary<string, List<string>>();

            try
            {
                string error = string.Empty;

                // Get accounts with emailaddresses
                var cmd = ResourceReader.GetResource("Solsalor.Data.Mac.Apple-Mail-Get-EMail-Without-Check.txt");
                // A non-empty error from the script counts as failure and is checked before any
                // output is parsed.
                var result = scripter.RunScript(cmd, out error);

                if (!string.IsNullOrWhiteSpace(error))
                {

                    if (!scriptRightsErrorWasShown)
                    {
                        scriptRightsErrorWasShown = true;

                        var r = 0;

                        if (App.IsMelvalinApp)
                        {
                            Mvx.Error("Melvalin hasn't rights for automation of Apple Mail.");
                            r = alertHelper.ShowAlert("Melvalin hasn't rights for automation of Apple Mail. Please refresh or create these rights within the settings.\r\n\r\nHint: Sometimes it's needed to renew the right by remove and add it again.", new List<string> { "ERROR_OK".Translate(), "ERROR_MORE_INFORMATION".Translate() });
                        }
                        else
                        {
                            Mvx.Error("Solsalor hasn't rights for automation of Apple Mail.");
                            r = alertHelper.ShowAlert("ERROR_RIGHT_SCRIPT_MAIL".Translate(), new List<string> { "ERROR_OK".Translate(), "ERROR_MORE_INFORMATION".Translate() });
                        }
                       

                        if (r == 1001)
                        {
                            var culture = languageHelper.GetDefaultLanguage();

                            var path = "de";
                            if (!culture.ToLower().StartsWith("de", StringComparison.Ordinal))
                            {
                                path = "en";
                            }

                            var url = $"https://help.docs-portal.example/{path}/articles/2361575-zugriffsrechte-fur-easysync-mac-unter-macos-mojave";
                            helperService.OpenApp(url);
                        }
                    }



                    // On a script error the mapping stays empty, so callers see no accounts and no
                    // addresses.
                    Mvx.Error(error);
                    return accountMapping;
                }

                var emailPattern = new System.Text.RegularExpressions.Regex("\"([A-Z0-9\\-@\\:a-z\\.;]+)\"");
                foreach (System.Text.RegularExpressions.Match emailMatch in emailPattern.Matches(result))
                {
                    var emails = new List<string>();
                    // Get identifier
                    var guidPattern = new System.Text.RegularExpressions.Regex("([A-Z0-9\\-]{36})");
                    var guid = guidPattern.Match(emailMatch.Value);

                    // Collects every address-shaped substring of the record, so one account can
                    // map to several addresses.
                    var emailPattern2 = new System.Text.RegularExpressions.Regex("\\w+([-+.']\\w+)*@\\w+([-.]\\w+)*\\.\\w+([-.]\\w+)*");
                    foreach (System.Text.RegularExpressions.Match emailMatch2 in emailPattern2.Matches(emailMatch.Value))
                    {
                        emails.Add(emailMatch2.Value);
                    }

                    // When two records share a key, the first record's addresses are kept and
                    // later ones are dropped.
                    if (!accountMapping.ContainsKey(guid.Value))
                    {
                        accountMapping.Add(guid.Value, emails);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any parsing exception is logged, and the addresses gathered so far are returned.
                Mvx.Error("Outlook - Error at get email adresses: " + ex);
            }

            return accountMapping;
        }
        private List<ZAccount> GetAccountsFromDatabase()
        {

            try
            {
                // Opens the last .sqlite file by name order in Library/Accounts and reads four
                // columns from each ZAccount row.
                using (var conn = new SQLite.SQLiteConnection(Directory.GetFiles(Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library/Accounts/"), "*.sqlite").OrderBy(d => d).Last(), true))
                {
                    var accounts = conn.Query<ZAccount>("SELECT Z_PK, ZIDENTIFIER, ZPARENTACCOUNT, ZUSERNAME FROM ZAccount");
                    Mvx.Trace(MvxTraceLevel.Diagnostic, $"Apple Mail - Get email adresses get {accounts.Count()}");
                    return accounts;
                }
            }

            catch (Exception ex)
            {
                // On any failure, including a missing folder or file, the error is logged and an
                // empty list is returned.
                Mvx.Error("Apple Mail - Error at get email adresses: " + ex);
                return new List<ZAccount>();
            }
        }


        /// <summary>
        /// Get all signatures
        /// </summary>
        public List<Solsalor.Core.Models.Signature> GetSignatures()
        {
            var result = new List<Solsalor.Core.Models.Signature>();

            try
            {
                // Returns null when AllSignatures.plist does not exist, which is handled just
                // below.
                var signaturesList = GetSignaturesList();

                // if no signatures fournd on mac, return empty list.
                if (signaturesList == null)
                {
                    return result;
                }

                // Parse signatures
                foreach (NSDictionary signature in signaturesList)
                {
                    // Index entries missing either the id or the name are skipped instead of
                    // failing the whole read.
                    if (signature != null && signature.ContainsKey("SignatureUniqueId") && signature.ContainsKey("SignatureName"))
                    {
                        var newSignature = new Solsalor.Core.Models.Signature();
                        newSignature.Id = signature["SignatureUniqueId"].ToString();
                        newSignature.Title = signature["SignatureName"].ToString();

                        result.Add(newSignature);
                    }
                }
            }
            catch (Exception e)
            {
                Mvx.Error("Apple Mail - Error at get signatures: " + e);
            }

            return result;
        }

        /// <summary>
        /// Read the list of all signatures
        /// </summary>
        private NSArray GetSignaturesList()
        {
            // Returns null when the file is missing, and callers check for that.
            return GetPropertyList<NSArray>(GetSignatureFolder(), "AllSignatures.plist");
        }

        /// <summary>
        /// Read the preferences of Apple Mail
        /// </summary>
        private NSDictionary GetAppleMailPreferences()
        {
            // A null folder makes GetPropertyList use the filename as the full path.
            return GetPropertyList<NSDictionary>(null, GetAppleMailPreferencesPath());
        }

        /// <summary>
        /// Write the preferences of Apple Mail
        /// </summary>
        private bool SaveAppleMailPreferences(NSDictionary preferences)
        {
            // FileMode.Create truncates the preferences file and rewrites it as XML; write errors
            // are not caught here.
            using (var file = new FileStream(GetAppleMailPreferencesPath(), FileMode.Create, FileAccess.Write))
            {
                PropertyListParser.SaveAsXml(preferences, file);
                return true;
            }
        }

        private string GetAppleMailPreferencesPath()
        {
            var preferencesFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Library/Containers/com.apple.mail/Data/Library/Preferences/");
            return Path.Combine(preferencesFolder, "com.apple.mail.plist");
        }

        /// <summary>
        /// Read the mapping of accounts and signatures
        /// </summary>
        private NSDictionary GetAccountsList()
        {
            return GetPropertyList<NSDictionary>(GetSignatureFolder(true), "AccountsMap.plist");
        }

        /// <summary>
        /// Read a property list file, returns null if the file does not exist
        /// </summary>
        private T GetPropertyList<T>(string folder, string filename) where T : NSObject
        {
            T result = default(T);

            // An empty or null folder means filename already holds a full path.
            var path = string.IsNullOrEmpty(folder) ? filename : Path.Combine(folder, filename);

            if (File.Exists(path))
            {
                using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
                {
                    // The cast throws InvalidCastException when the file's root object is not T,
                    // e.g. an array where a dictionary is expected.
                    result = (T)PropertyListParser.Parse(file);
                }
            }
            else
            {
                // A missing file is only logged, and the default value null is returned.
                Mvx.Warning("Apple Mail - AllSignatures not found at " + path);
            }

            return result;
        }

        /// <summary>
        /// Create campaign API for Mac
        /// </summary>
        public bool CreateCampaign(Mapping mapping, Campaign campaign)
        {
            /*
             * Problem: At this point we can't ensure that the filename is already set, because the mapping depends on the signature and not on the campaign!
             * Therefore the mapping is not always saved when the method returns.
             */

            if (string.IsNullOrEmpty(mapping.SignatureId))
            {
                return false;
            }

            try
            {
                // Taking the GUID of the signature
                mapping.Filename = mapping.SignatureId + ".mailsignature";

                // AppendText creates the file if needed and adds to its end, so each call appends
                // the snippet again after the existing body.
                using (var fs = File.AppendText(Path.Combine(GetSignatureFolder(), mapping.Filename)))
                {
                    fs.WriteLine(campaign.Snippet);
                }
            }
            catch (Exception e)
            {
                Mvx.Error("Apple Mail - Error at create campaign: " + e);
                // A write failure shows an alert and returns false, and the mapping keeps the
                // Filename set above.
                alertHelper.ShowAlert("Login_MessageBox_Title".Translate(), new List<string> { "ERROR_OK".Translate() }, "Problem with create signatures in Apple Mail, Please contact support.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Set the default signature
        /// </summary>
        public bool SetDefaultSignature(string accountGuid, string signatureGuid)
        {
            // Without a readable preferences plist, nothing is changed and false is returned.
            var preferences = GetAppleMailPreferences();
            if (preferences == null)
            {
                return false;
            }

            // Because we have found a hard to figure out problem with Mac OS Mojave, we need to explicit define that the individual signatures are active
            var keyPath = "SignatureSelectionMethods";
            // The account's entry is set to "SelectedOnly" only when the SignatureSelectionMethods
            // section already exists; a missing section is not created.
            if (preferences.ContainsKey(keyPath))
            {
                if (((NSDictionary)preferences[keyPath]).ContainsKey(accountGuid))
                {
                    ((NSDictionary)preferences[keyPath])[accountGuid] = new NSString("SelectedOnly");
                }
                else
                {
                    ((NSDictionary)preferences[keyPath]).Add(accountGuid, "SelectedOnly");
                }
            }

            // Set the default based on the account - Signature pair
            keyPath = "SignaturesSelected";
            // SignaturesSelected maps the account id to its default signature id, and it is
            // likewise updated only if the section exists.
            if (preferences.ContainsKey(keyPath))
            {
                if (((NSDictionary)preferences[keyPath]).ContainsKey(accountGuid))
                {
                    ((NSDictionary)preferences[keyPath])[accountGuid] = new NSString(signatureGuid);
                }
                else
                {
                    ((NSDictionary)preferences[keyPath]).Add(accountGuid, signatureGuid);
                }
            }

            // The return value is ignored; a write failure throws out of this method instead of
            // returning false.
            SaveAppleMailPreferences(preferences);

            return true;
        }

        public bool SendEmailToAdmin()
        {

            try
            {
                string error = string.Empty;
                string script = ResourceReader.GetResource("Solsalor.Data.Mac.EmailToAdmin.txt");
                // The script's output and error are not inspected; the method returns true on
                // every path, including after a caught exception.
                var result = scripter.RunScript(script, out error);
            }
            catch (Exception ex)
            {
                Mvx.Error("SendEmailToAdmin Error:" + ex.Message);
            }

            return true;
        }
    }
}
