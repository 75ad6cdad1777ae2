/*
 * Runs the sync screen: a storyboard-created controller that shows mail addresses, signatures and
 * campaigns from a SyncViewModel. ViewDidLoad tints controls for the Melvalin variant and lays the
 * not-activated box over the scroll view. It then wires every label, list, tooltip and hidden
 * state to the view model through one binding set. SetLayout sizes and stacks three boxes inside
 * the scroll view from the item counts. It runs on ViewDidAppear and again whenever the view model
 * raises a change for "Data".
 */
using System;

using Foundation;
using AppKit;
using MvvmCross.Platform;
using Solsalor.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Mac.Views;
using Solsalor.Core;
using MvvmCross.Core.ViewModels;
using Solsalor.Core.Models;
using CoreGraphics;

namespace Solsalor.Mac.Views
{
	[MvxFromStoryboard("Main")]
	[Register("SyncView")]
	public partial class SyncView : MvxViewController<SyncViewModel>
	{
		public SyncView(IntPtr handle) : base(handle)
		{
		}

		/// <summary>
		/// Gets called when view is loaded
		/// </summary>
		public override void ViewDidLoad()
		{

			// Everything, including the base call, sits in one try, so any exception is logged
			// through Mvx.Error and the rest of the setup is skipped. Set.Apply is then never
			// reached, so none of the bindings take effect.
			try
			{
				base.ViewDidLoad();

				// set color for melvalin app
				if (App.IsMelvalinApp)
				{
					lblSyncFrom.TextColor = NSColor.FromRgb(184,235, 75);
					txtEmailAdresses.TextColor = NSColor.FromRgb(106, 103, 255);
					txtSignatures.TextColor = NSColor.FromRgb(106, 103, 255);
					lblTitel.TextColor = NSColor.FromRgb(106, 103, 255);
					lblValidEmail.TextColor = NSColor.Black;
					lblSignatures.TextColor = NSColor.Black;
					Img_Check.Image = NSImage.ImageNamed("Connected Icon Melvalin");
				}



				// stupid, but important
				NotSyncBox.Frame = ScrollView.Frame;
				// The box gets the scroll view's frame and is added last, so it sits on top of the
				// scroll view. Its Hidden state is bound to IsActivated below, so it covers the
				// content only while sync is not activated.
				View.AddSubview(NotSyncBox);


				//Do MVVM Binding stuff
				var set = this.CreateBindingSet<SyncView, SyncViewModel>();

				// bind headline
				set.Bind(lblTitel).To(vm => vm.Title);

				// bind email adresses
				set.Bind(txtEmailAdresses).To(vm => vm.MailAccounts).WithConversion("MailToString");

				// bind signatures
				set.Bind(txtSignatures).To(vm => vm.Signaturen).WithConversion("SignaturesToString");

				// bind campaigns
				set.Bind(CampaignListView).For(v => v.DataContext).To(vm => vm.Campaigns);

				// bind "connected datasource"
				set.Bind(lblSyncFrom).To(vm => vm.SyncFromText);

				// bind campaign tableView
				set.Bind(CampaignListView).For(table => table.Hidden).To(vm => vm.EmailClient.CantCampaigns);
				// The campaign table and its heading both hide when the email client reports
				// CantCampaigns.
				set.Bind(lblTitelCampaign).For(table => table.Hidden).To(vm => vm.EmailClient.CantCampaigns);

				// These string paths index the view model's Strings by key, so the text follows
				// its lookup rather than a fixed value.
				set.Bind(lblValidEmail).To("Strings[Sync_ActiveEmailAdresses]");
				set.Bind(lblKampagnen).To("Strings[Sync_AvailableCampaigns]");

				// bind not activated - box and buttons
				set.Bind(NotSyncBox).For(table => table.Hidden).To(vm => vm.IsActivated);
				set.Bind(lblTitelNotActivated).To(vm => vm.SyncFromText);

				set.Bind(lblNotActivatedStart).To("Strings[Sync_NotActivated_Start]");
				// The Melvalin variant uses its own keys for the signature heading and the two
				// middle not-activated lines.
				if (App.IsMelvalinApp)
				{
					set.Bind(lblSignatures).To("Strings[Sync_AvailableSignaturesMelvalin]");
					set.Bind(lblNotActivatedOne).To("Strings[Sync_NotActivated_One_Melvalin]");
					set.Bind(lblNotActivatedTwo).To("Strings[Sync_NotActivated_Two_Melvalin]");
				} else
				{
					set.Bind(lblSignatures).To("Strings[Sync_AvailableSignatures]");
					set.Bind(lblNotActivatedOne).To("Strings[Sync_NotActivated_One]");
					set.Bind(lblNotActivatedTwo).To("Strings[Sync_NotActivated_Two]");
				}
				set.Bind(lblNotActivatedEnd).To("Strings[Sync_NotActivated_End]");

				// In the Melvalin variant the tooltips are fixed English text and do not go
				// through Strings.
				if (App.IsMelvalinApp) {
					TooltipKampagnen.ToolTip = "These campaign banners were deposited via Melvalin for you. \r\nPlease integrate every campaign banner into an existing Outlook signature.";
					TooltipSignaturen.ToolTip = "These signatures were stored for you by Melvalin and are available to you in Outlook.";
					TooltipEmail.ToolTip = "These are e-mail addresses of your Outlook account, for which \r\nyour Melvalin Admin has at least a centrally controlled signature \r\nor a signature banner.";
				}
				else
				{
					set.Bind(TooltipKampagnen).For(p => p.ToolTip).To("Strings[MainWindow_Sync_CampaignTooltip]");
					set.Bind(TooltipSignaturen).For(p => p.ToolTip).To("Strings[MainWindow_Sync_SignaturesTooltip]");
					set.Bind(TooltipEmail).For(p => p.ToolTip).To("Strings[MainWindow_Sync_EmailTooltip]");
				}

				// manual sync
				set.Bind(boxCampaigns).For(p => p.Hidden).To(vm => vm.HideBanners);

				// Signature counts come from Data, so a change to Data redoes the box layout.
				ViewModel.PropertyChanged += delegate (object sender, System.ComponentModel.PropertyChangedEventArgs e)
				{
					if (e.PropertyName == "Data")
					{
						SetLayout();
					}
				};
				// Bindings declared on the set only take effect here, so any new Bind call must
				// come before this line.
				set.Apply();
			}
			catch (Exception ex)
			{
				Mvx.Error($"Solsalor.Mac.Views ViewDidLoad: {ex}");
			}
		}

		/// <summary>
		/// Gets called after view is loaded
		/// </summary>
		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			SetLayout();
		}

		private void SetLayout()
		{
			// Example: 2 campaigns, 3 accounts and 4 signatures give heights 175, 140 and 110, for
			// a document height of 425. A null MailAccounts or Data counts as zero items.
			int campaignBoxHeight = ViewModel.Campaigns.Count * 70 + 35;
			int emailBoxHeight = (ViewModel.MailAccounts?.Count ?? 0) * 20 + 80;
			int signaturenBoxHeight = (ViewModel.Data?.Signatures.Count ?? 0) * 20 + 30;
			int documentViewHeight = campaignBoxHeight + emailBoxHeight + signaturenBoxHeight;
			ScrollView.DocumentView.Frame = new CGRect(0, 0, ScrollView.Bounds.Width, documentViewHeight);
			boxEmails.Frame = new CGRect(0, 0, ScrollView.ContentSize.Width, emailBoxHeight);
			// The boxes are stacked by y offset. Emails start at 0, signatures at the email
			// height, and campaigns at the sum of both (0, 140 and 250 in the example above).
			boxSignaturen.Frame = new CGRect(0, boxEmails.Frame.Height, ScrollView.ContentSize.Width, signaturenBoxHeight);
			boxCampaigns.Frame = new CGRect(0, boxEmails.Frame.Height + boxSignaturen.Frame.Height, ScrollView.ContentSize.Width, campaignBoxHeight);
		}
	}
}
