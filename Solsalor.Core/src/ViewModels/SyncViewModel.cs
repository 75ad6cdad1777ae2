/*
 * Shows sync status for one email client, chosen by the string passed to Prepare. Prepare looks up
 * the client and its title in the email client provider and hands the client to the signature
 * manager. It then loads data, and it loads again each time the sync service raises SyncEnds.
 * LoadData reads the stored login and builds campaign view models, a status text, and the
 * signatures and mail accounts that match addresses set up in the client. IsActivated and
 * HideBanners are computed from Data and EmailClient, so both setters raise change notifications
 * for them. SyncCommand starts a manual sync and is disabled while a sync is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I18NPortable;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using Solsalor.Core.Models;
using ValueTuple = System.ValueTuple;
using IMvxCommand = MvvmCross.Core.ViewModels.IMvxCommand;
using Solsalor.Core.Interfaces;

namespace Solsalor.Core.ViewModels
{
    public class SyncViewModel : MvxViewModel<string>
    {
        private MvxCommand _syncCommand;
        public II18N Strings { get { return I18N.Current; } }

        public IMvxCommand SyncCommand
        {
            get
            {
                // The command is created on first access and cached. Its action runs a sync with
                // both flags true and only traces the returned result code. The can-execute check
                // reads IsSyncing each time the command is queried.
                return _syncCommand ?? (_syncCommand = new MvxCommand(async () =>
                    {
                        Mvx.Trace("Manual Sync from SyncView clicked");

                        var resultCode = await syncService.Sync(true, true);

                        Mvx.Trace($"Manual Sync from SyncView done with Result: {resultCode}");
                    },
                    () => !syncService.IsSyncing));
            }
        }

        public bool IsActivated
        {
            get
            {
                // The result is true only when a login is loaded and the client ID is "AppleMail"
                // or "MacOutlook" with its matching disable flag false. For example, "MacOutlook"
                // with DisableOutlookMacSync false gives true, and any other client ID gives
                // false.
                if (Data != null)
                {
                    if (EmailClient.ID == "AppleMail" && !Data.DisableAppleMailSync)
                    {
                        return true;
                    }
                    else if (EmailClient.ID == "MacOutlook" && !Data.DisableOutlookMacSync)
                    {
                        return true;
                    }
                }

                return false;
            }
        }


        private Login _data;
        public Login Data
        {
            get => _data;
            set
            {
                // Nothing is raised when Equals reports the same login. Otherwise IsActivated and
                // HideBanners are raised too, because both getters read Data.
                if (Equals(_data, value))
                {
                    return;
                }
                _data = value;
                RaisePropertyChanged(nameof(IsActivated));
                RaisePropertyChanged(nameof(HideBanners));
                RaisePropertyChanged(nameof(Data));
            }
        }

        private MvxObservableCollection<CampaignViewModel> _campaigns;

        public MvxObservableCollection<CampaignViewModel> Campaigns
        {
            get => _campaigns;
            set
            {
                if (Equals(_campaigns, value))
                {
                    return;
                }
                _campaigns = value;
                RaisePropertyChanged(nameof(Campaigns));
            }
        }

        private List<Signature> _signaturen;

       public List<Signature> Signaturen
        {
            get => _signaturen;
            set
            {
                if (Equals(_signaturen, value))
                {
                    return;
                }
                _signaturen = value;
                RaisePropertyChanged(nameof(Signaturen));
            }
        }

       private string _syncFromText;

       public string SyncFromText
        {
            get => _syncFromText;
            set
            {
                // Ordinal comparison means notification fires on any character difference,
                // including a change of case only.
                if (string.Equals(_syncFromText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _syncFromText = value;
                RaisePropertyChanged(nameof(SyncFromText));
            }
        }

        private List<MailAccount> _mailAccounts;

       public List<MailAccount> MailAccounts
        {
            get => _mailAccounts;
            set
            {
                if (Equals(_mailAccounts, value))
                {
                    return;
                }
                _mailAccounts = value;
                RaisePropertyChanged(nameof(MailAccounts));
            }
        }

       private string _title;

       public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }


    
       		private readonly ISyncService syncService;
       		private readonly ILoginSessionManager loginSessionManager;
       		private readonly IAppContext appContext;
       		private readonly ISignatureManager signatureManager;
       		private readonly IEmailClientProvider emailClientprovider;

       		/// <summary>
       		/// Keeps the raw Prepare parameter, because LoadData resolves the client from it again
       		/// to fetch signatures.
       		/// </summary>
       		private string emailClientId;

       		private IEmailClient _emailClient;

       		public IEmailClient EmailClient
       		{
       			get => _emailClient;
       			// Private setter: only Prepare assigns the client. It notifies IsActivated and
       			// HideBanners because both depend on it.
       			private set
       			{
       				if (Equals(_emailClient, value))
       				{
       					return;
       				}
       				_emailClient = value;
       				RaisePropertyChanged(nameof(IsActivated));
       				RaisePropertyChanged(nameof(HideBanners));
       				RaisePropertyChanged(nameof(EmailClient));
       			}
       		}

       		public bool HideBanners
       		{
       			get
       			{
       				// Banners show only when the client supports campaigns (CantCampaigns false),
       				// a login is loaded and it has at least one campaign. In every other case they
       				// are hidden.
       				if (!EmailClient.CantCampaigns && Data != null && Data.Campaigns.Any())
       				{
       					return false;
       				}
       				return true;
       			}
       		}

       		public SyncViewModel(ISyncService syncService, ILoginSessionManager loginSessionManager, IAppContext appContext, ISignatureManager signatureManager, IEmailClientProvider emailClientprovider)
       		{
       			this.emailClientprovider = emailClientprovider;
       			this.signatureManager = signatureManager;
       			this.appContext = appContext;
       			this.loginSessionManager = loginSessionManager;
       			this.syncService = syncService;
       		}


       		public override void Prepare(string parameter)
       		{
       			base.Prepare();
       			emailClientId = parameter;
       			// The client, title and signature manager's client are set only when the provider
       			// knows the parameter. LoadData runs either way.
       			if (emailClientprovider.EmailProvider.ContainsKey(parameter))
       			{
       				EmailClient = emailClientprovider.GetClientForId(emailClientId);
       				Title = emailClientprovider.EmailProvider[parameter];
       				signatureManager.EmailClient = EmailClient;
       			}
       			LoadData();
       			// Refreshes the view after each completed sync. Every call to Prepare adds another
       			// handler.
       			syncService.SyncEnds += (sender, e) => LoadData();
       		}


       		private void LoadData()
       		{


       			// Data is assigned first so that IsActivated and HideBanners reflect the new login
       			// before the later steps read them.
       			Data = loginSessionManager.GetLogin();

       			// Campaigns are collected locally and published at the end. When there is no
       			// login, or the client cannot run campaigns, Campaigns becomes an empty
       			// collection.
       			var campagins = new MvxObservableCollection<CampaignViewModel>();
       			var signatures = emailClientprovider.GetClientForId(emailClientId).GetSignatures();
       			if (Data != null)
       			{
       				if (!EmailClient.CantCampaigns)
       				{
       					foreach (var campaign in Data.Campaigns)
       					{
       						var campaignLight = new CampaignViewModel(signatureManager, campaign, signatures);
       						campagins.Add(campaignLight);
       					}

       				}

       				// The client's own addresses drive both the status text and the filters that
       				// follow. A signature is kept if its Email is empty or equals one of these
       				// addresses ignoring case.
       				var emails = EmailClient.GetEmailAdresses();
       				Mvx.Trace("E-Mails from Client: - " + string.Join(",", emails));
       				// One of three localized formats is chosen, each filled with the provider's
       				// display name for the client ID: active with addresses, active without
       				// addresses, or not activated.
       				if (IsActivated)
       				{
       					if (emails.Count > 0)
       					{
       						//aktiv
       						SyncFromText = string.Format("Sync_EMailClientActive".Translate(), emailClientprovider.EmailProvider[EmailClient.ID] );
       					}
       					else
       					{
       						//aktiv aber no mail
       						SyncFromText = string.Format("Sync_EMailClientNoEmail".Translate(), emailClientprovider.EmailProvider[EmailClient.ID]);
       					}
       				}
       				else
       				{
       					//nicht aktiviert
       					SyncFromText = string.Format("Sync_NotActivated_Titel".Translate(), emailClientprovider.EmailProvider[EmailClient.ID]);
       				}


       				// filter for all users
       				Signaturen = Data.Signatures.Where(d => string.IsNullOrEmpty(d.Email) || emails.Any(e => e.ToLower() == d.Email.ToLower())).ToList();

       				Mvx.Trace("Valid E-Mail Adresses: - " + string.Join(",", Data.ValidMailAdresses.Select(d => d.EMail)));
       				MailAccounts = Data.ValidMailAdresses.Where(d => emails.Any(a => a.ToLower() == d.EMail.ToLower())).ToList();
       				Mvx.Trace("E-Mails after Filter: - " + string.Join(",", MailAccounts.Select(d => d.EMail)));

       			}


       			Campaigns = campagins;
       		}


       }
}
