using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Solsalor.Core;
using Solsalor.Core.Models;
using Solsalor.Core.Helper;
using MvvmCross.Platform;
using Solsalor.Core.Interfaces;
using Solsalor.Data.Mac.Interfaces;
using Solsalor.Data.Mac.Outlook;
using I18NPortable;

namespace Solsalor.Data.Mac
{
    /// <summary>
    /// API for "Microsoft Outlook" interaction on Mac
    /// </summary>
    public class OutlookApi : IEmailClient
    {
        #region Properties
        private readonly IAppleScripter scripter;
        private readonly IAlertHelper alertHelper;

        private readonly IHelperService helperService;
        private readonly IAppSettingsManager settingsManager;
        private readonly ILanguageHelper languageHelper;

        // Static, because MacEmailClientProvider.GetOutlookEmail makes a new OutlookApi for each call
        private static bool scriptRightsErrorWasShown;

        /// <summary>
        /// The app context.
        /// </summary>
        public IAppContext AppContext { get; set; }

        /// <summary>
        /// Identifier in settings
        /// </summary>
        public string ID => "MacOutlook";

        /// <summary>
        /// Return false, because banners are put into the Outlook signatures the user chooses
        /// </summary>
        public bool CantCampaigns => false;
        #endregion

        /// <summary>
        /// API for "Microsoft Outlook" interaction on Mac
        /// </summary>
        /// <param name="appContext">The application context.</param>
        public OutlookApi(IAppContext appContext, IAppleScripter scripter, IAlertHelper alertHelper, IHelperService helperService, IAppSettingsManager settingsManager, ILanguageHelper languageHelper)
        {
            this.settingsManager = settingsManager;
            this.languageHelper = languageHelper;
            this.helperService = helperService;
            this.alertHelper = alertHelper;

            this.scripter = scripter;
            AppContext = appContext;
        }

        /// <summary>
        /// Read the addresses of Outlook's accounts and keep them in the settings
        /// </summary>
        public void GetOutlookEmail()
        {
            try
            {
                // Each account comes as "name:address"
                var result = RunScript("Outlook-Get-EMail.txt");
                if (result == null)
                {
                    return;
                }

                var accounts = GetQuotedItems(result)
                    .Where(d => d.Contains(":"))
                    .Select(d => new Account { Account_Name = d.Substring(0, d.LastIndexOf(':')), Account_EmailAddress = d.Substring(d.LastIndexOf(':') + 1).Trim() })
                    .ToList();
                Mvx.Trace("Outlook - Accounts: " + string.Join(", ", accounts.Select(d => d.Account_Name + " <" + d.Account_EmailAddress + ">")));

                var settings = settingsManager.GetSettings();
                settings.OutlookMailAdresses = string.Join(";", accounts.Select(d => d.Account_EmailAddress).Where(d => d.Length > 0).Distinct());
                settingsManager.SaveSettings(settings);
            }
            catch (Exception ex)
            {
                Mvx.Error("Outlook - Error at get email adresses: " + ex);
            }
        }

        /// <summary>
        /// Return the email adresses of Outlook's accounts, as GetOutlookEmail read them last
        /// </summary>
        public List<string> GetEmailAdresses()
        {
            var adresses = settingsManager.GetSettings().OutlookMailAdresses ?? string.Empty;
            return adresses.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// Create or update signature, named in Outlook by mapping.MappingFilename
        /// </summary>
        public (List<SignatureMapping>, bool) CreateOrUpdateSignature(Mapping mapping, Signature signature, bool hardSync, bool isDiagnosis, List<SignatureMapping> sm = null)
        {
            if (sm == null)
            {
                sm = new List<SignatureMapping>();
            }

            try
            {
                // Check hash
                var newHash = HashHelper.GetHash(signature.GetHashValue());
                if (mapping.Hash == newHash && !hardSync)
                {
                    Mvx.Trace("Signature " + signature.Id + " already exist with hash " + mapping.Hash);
                    sm.Add(new SignatureMapping { Name = mapping.MappingFilename, SignatureObject = signature });
                    return (sm, false);
                }

                Mvx.Trace("Outlook - Creating signature " + mapping.MappingFilename + " for ID " + signature.Id);

                if (RunScript("Outlook-Create-Signature.txt", mapping.MappingFilename, signature.Snippet + signature.TrackingPixel) != null)
                {
                    mapping.Hash = newHash;
                    sm.Add(new SignatureMapping { Name = mapping.MappingFilename, SignatureObject = signature });
                }
            }
            catch (Exception e)
            {
                Mvx.Error("Outlook - Error at create or update signature: " + e);
            }

            return (sm, false);
        }

        /// <summary>
        /// Delete a signature by its name in Outlook
        /// </summary>
        public bool DeleteSignature(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }

            try
            {
                return RunScript("Outlook-Delete-Signature.txt", name) != null;
            }
            catch (Exception e)
            {
                Mvx.Error("Outlook - Error at delete signature: " + e);
                return false;
            }
        }

        /// <summary>
        /// Get all signatures of Outlook (Id and Title are the name); kept in the settings for when Outlook can't be asked
        /// </summary>
        public List<Signature> GetSignatures()
        {
            var settings = settingsManager.GetSettings();

            try
            {
                var result = RunScript("Outlook-Get-Signatures.txt");
                if (result != null)
                {
                    settings.OutlookSignatures = GetQuotedItems(result).Select(d => new Signature { Id = d, Title = d }).ToList();
                    settingsManager.SaveSettings(settings);
                }
            }
            catch (Exception e)
            {
                Mvx.Error("Outlook - Error at get signatures: " + e);
            }

            return settings.OutlookSignatures ?? new List<Signature>();
        }

        /// <summary>
        /// Add the campaign's banner to the chosen signature (mapping.SignatureId, its name in Outlook)
        /// </summary>
        public bool CreateCampaign(Mapping mapping, Campaign campaign)
        {
            if (string.IsNullOrEmpty(mapping.SignatureId))
            {
                return false;
            }

            try
            {
                return RunScript("Outlook-Add-Campaign.txt", mapping.SignatureId, campaign.Snippet) != null;
            }
            catch (Exception e)
            {
                Mvx.Error("Outlook - Error at create campaign: " + e);
                return false;
            }
        }

        /// <summary>
        /// Make the signatures marked IsDefaultNewMail and IsDefaultResponseMail the new-mail and reply defaults of the accounts of their email
        /// </summary>
        public bool SetDefaultSignatures(List<SignatureMapping> signatureMapping, bool isDiagnosis)
        {
            if (signatureMapping == null)
            {
                return false;
            }

            foreach (var byEmail in signatureMapping.Where(d => !string.IsNullOrWhiteSpace(d.SignatureObject?.Email)).GroupBy(d => d.SignatureObject.Email.ToLower()))
            {
                var defaults = new SignatureMapping
                {
                    AccountId = byEmail.Key,
                    Signature = byEmail.FirstOrDefault(d => d.SignatureObject.IsDefaultNewMail)?.Name,
                    AnswerSignature = byEmail.FirstOrDefault(d => d.SignatureObject.IsDefaultResponseMail)?.Name
                };

                if (defaults.Signature == null && defaults.AnswerSignature == null)
                {
                    continue;
                }

                try
                {
                    Mvx.Trace($"Outlook - Default signatures of {defaults.AccountId}: {defaults.Signature} / {defaults.AnswerSignature}");
                    RunScript("Outlook-Set-Default-Signatures.txt", defaults.AccountId, defaults.Signature ?? string.Empty, defaults.AnswerSignature ?? string.Empty);
                }
                catch (Exception e)
                {
                    Mvx.Error("Outlook - Error at set default signatures: " + e);
                }
            }

            return true;
        }

        /// <summary>
        /// Run one of the Outlook scripts with its {0}, {1}, ... filled in; returns null when Outlook can't be scripted
        /// </summary>
        private string RunScript(string name, params string[] values)
        {
            var script = ResourceReader.GetResource("Solsalor.Data.Mac." + name);
            for (var i = 0; i < values.Length; i++)
            {
                script = script.Replace("{" + i + "}", EscapeForScript(values[i]));
            }

            string error;
            var result = scripter.RunScript(script, out error);

            if (!string.IsNullOrWhiteSpace(error))
            {
                Mvx.Error("Outlook - " + name + ": " + error);
                ShowScriptRightsError();
                return null;
            }

            return result;
        }

        /// <summary>
        /// Tell the user once that the app may not control Outlook
        /// </summary>
        private void ShowScriptRightsError()
        {
            if (scriptRightsErrorWasShown)
            {
                return;
            }

            scriptRightsErrorWasShown = true;

            var appName = App.IsMelvalinApp ? "Melvalin" : "Solsalor";
            Mvx.Error(appName + " hasn't rights for automation of Microsoft Outlook.");
            var r = alertHelper.ShowAlert(appName + " hasn't rights for automation of Microsoft Outlook. Please refresh or create these rights within the settings.\r\n\r\nHint: Sometimes it's needed to renew the right by remove and add it again.", new List<string> { "ERROR_OK".Translate(), "ERROR_MORE_INFORMATION".Translate() });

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

        /// <summary>
        /// The quoted strings of a script's answer (a list of texts)
        /// </summary>
        private static List<string> GetQuotedItems(string result)
        {
            return Regex.Matches(result, "\"([^\"]*)\"").Cast<Match>().Select(d => d.Groups[1].Value).ToList();
        }

        /// <summary>
        /// Escape a value for an AppleScript string literal
        /// </summary>
        private static string EscapeForScript(string value)
        {
            return (value ?? string.Empty).Replace("\\", "\\\\").Replace("\"", "\\\"");
        }
    }
}
