/*
 * Runs one sync: collects the addresses to ask for, asks the signature server, stores its answer as
 * the Login and writes the signatures into every mail client whose sync the account doesn't switch
 * off. A hard sync reads the addresses from the mail clients; the other syncs ask for the stored
 * login's valid addresses. SyncStarts and SyncEnds frame every run, a failed one too.
 */
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.Models;
using MvvmCross.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Solsalor.BuisnessLogic
{
    /// <summary>
    /// Runs at most one sync at a time per instance, guarded by IsSyncing. The server's answer is
    /// stored through the login session manager before any signature is written.
    /// </summary>
    public class SyncService : ISyncService
    {
        private readonly ISignatureServer signatureServer;
        private readonly ILoginSessionManager loginSessionManager;
        private readonly IEmailClientProvider emailClientProvider;

        public event EventHandler SyncStarts;
        public event EventHandler SyncEnds;

        /// <summary>
        /// True from the start of a run until its finally block, and a call to Sync while it is
        /// true returns at once. It has a public setter, so other code can change it too.
        /// </summary>
        public bool IsSyncing { get; set; }

        public SyncService(ISignatureServer signatureServer, ILoginSessionManager loginSessionManager, IEmailClientProvider emailClientProvider)
        {
            this.signatureServer = signatureServer;
            this.loginSessionManager = loginSessionManager;
            this.emailClientProvider = emailClientProvider;
        }

        public async Task<SolsalorStatusCodes> Sync(bool hardSync = false, bool manualSync = false, bool isDiagnosis = false)
        {
            // This return comes before the try block, so a refused call raises neither SyncStarts
            // nor SyncEnds and leaves the running sync's flag as it is.
            if (IsSyncing)
            {
                Mvx.Trace("Sync - another sync is running");
                return SolsalorStatusCodes.IsSynching;
            }

            IsSyncing = true;
            SyncStarts?.Invoke(this, EventArgs.Empty);

            try
            {
                var login = loginSessionManager.GetLogin() ?? new Login();

                List<string> emailAdresses;
                if (hardSync)
                {
                    emailAdresses = emailClientProvider.GetEmailClients().SelectMany(d => d.GetEmailAdresses()).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
                }
                else
                {
                    emailAdresses = login.ValidMailAdresses.Select(d => d.EMail).ToList();
                }

                // With nothing to ask for, the server isn't called and the stored login stays as
                // it was.
                if (!emailAdresses.Any())
                {
                    Mvx.Trace("Sync - no email address to ask for");
                    return SolsalorStatusCodes.NoEmail;
                }

                var response = await signatureServer.GetEmailSignatures(emailAdresses);
                // A null answer leaves the stored login untouched.
                if (response == null)
                {
                    return SolsalorStatusCodes.ServerError;
                }

                // Stored before the lock and content checks, so a locked account or an empty
                // answer is still saved with its new flags and LastSync.
                StoreLogin(login, response);

                // A locked account gets no signatures; the main window opens the trial-over screen.
                if (login.Islocked)
                {
                    Mvx.Trace("Sync - account is locked, no signatures written");
                    return SolsalorStatusCodes.Success;
                }

                // Stops here only when both lists are empty; campaigns alone still go on to the
                // clients, each with an empty signature list.
                if (!login.Signatures.Any() && !login.Campaigns.Any())
                {
                    return SolsalorStatusCodes.NoSignaturesAndCampaigns;
                }

                foreach (var emailClient in emailClientProvider.GetEmailClients())
                {
                    // Only these two client IDs can be switched off; every other client is
                    // written.
                    if ((emailClient.ID == "AppleMail" && login.DisableAppleMailSync) || (emailClient.ID == "MacOutlook" && login.DisableOutlookMacSync))
                    {
                        Mvx.Trace($"Sync - sync of {emailClient.ID} is switched off");
                        continue;
                    }

                    var clientAdresses = emailClient.GetEmailAdresses();
                    var signatures = login.Signatures.Where(d => string.IsNullOrEmpty(d.Email) || clientAdresses.Any(e => e.ToLower() == d.Email.ToLower())).ToList();

                    // A new SignatureManager for each client, holding that client; the manual and
                    // diagnosis flags are passed through unchanged.
                    var signatureManager = new SignatureManager { EmailClient = emailClient };
                    signatureManager.CreateSignatures(signatures, manualSync, isDiagnosis);
                }

                return SolsalorStatusCodes.Success;
            }
            catch (Exception e)
            {
                Mvx.Error($"Sync - Error at sync: {e}");
                return SolsalorStatusCodes.Unkown;
            }
            finally
            {
                // Runs after every return inside the try block as well as after an exception, so
                // each started run clears the flag and raises SyncEnds.
                IsSyncing = false;
                SyncEnds?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The server's answer becomes the stored login; what the answer doesn't carry, such as
        /// whether the introduction was shown, is kept. A locked account doesn't count as logged in.
        /// </summary>
        private void StoreLogin(Login login, SignatureServerResponse response)
        {
            login.OutlookAccountList = response.OutlookAccountList;
            login.ValidMailAdresses = response.ValidMailAdresses ?? new List<MailAccount>();
            login.Signatures = response.Signatures ?? new List<Signature>();
            login.Campaigns = response.Campaigns ?? new List<Campaign>();
            login.ActivationCode = response.ActivationCode;
            login.UserName = response.UserName;
            login.EMail = response.EMail;
            login.AdminEmail = response.AdminEmail;
            login.AdminFirstName = response.AdminFirstName;
            login.AdminLastName = response.AdminLastName;
            login.Snippet = response.Snippet;
            login.TrackingPixel = response.TrackingPixel;
            login.SignatureOrCampaign = response.SignatureOrCampaign;
            login.Islocked = response.Islocked;
            login.DisableOutlookMacSync = response.DisableOutlookMacSync;
            login.DisableUpdate = response.DisableUpdate;
            login.DisableAppleMailSync = response.DisableAppleMailSync;
            login.EnableStartupHardSync = response.EnableStartupHardSync;
            login.EnableDailyHardSync = response.EnableDailyHardSync;
            // Being logged in needs at least one valid address and no lock: one address with
            // Islocked false gives true, the same with Islocked true gives false.
            login.IsLoggedIn = login.ValidMailAdresses.Any() && !login.Islocked;
            login.LastSync = DateTime.Now;

            loginSessionManager.SaveLogin(login);
        }

        public void GetOutlookEmail()
        {
            emailClientProvider.GetOutlookEmail();
        }

        public void DeleteAllSignature()
        {
            // Goes through every client the provider returns, without the Disable flags or the
            // lock check that Sync applies.
            foreach (var emailClient in emailClientProvider.GetEmailClients())
            {
                new SignatureManager { EmailClient = emailClient }.DeleteAllSignature();
            }
        }
    }
}
