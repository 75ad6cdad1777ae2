using Foundation;
using System.CodeDom.Compiler;

namespace Solsalor.Mac.Views
{
	partial class SyncView
	{
		[Outlet]
		AppKit.NSBox boxCampaigns { get; set; }

		[Outlet]
		AppKit.NSBox boxEmails { get; set; }

		[Outlet]
		AppKit.NSBox boxSignaturen { get; set; }

		[Outlet]
		AppKit.NSButton btnSync { get; set; }

		[Outlet]
		CampaignListView CampaignListView { get; set; }

		[Outlet]
		AppKit.NSLayoutConstraint HeightConstrain { get; set; }

		[Outlet]
		AppKit.NSImageView Img_Check { get; set; }

		[Outlet]
		AppKit.NSTextField lblKampagnen { get; set; }

		[Outlet]
		AppKit.NSTextField lblNotActivatedEnd { get; set; }

		[Outlet]
		AppKit.NSTextField lblNotActivatedOne { get; set; }

		[Outlet]
		AppKit.NSTextField lblNotActivatedStart { get; set; }

		[Outlet]
		AppKit.NSTextField lblNotActivatedTwo { get; set; }

		[Outlet]
		AppKit.NSTextField lblSignatures { get; set; }

		[Outlet]
		AppKit.NSTextField lblSyncFrom { get; set; }

		[Outlet]
		AppKit.NSTextField lblTitel { get; set; }

		[Outlet]
		AppKit.NSTextField lblTitelCampaign { get; set; }

		[Outlet]
		AppKit.NSTextField lblTitelNotActivated { get; set; }

		[Outlet]
		AppKit.NSTextField lblValidEmail { get; set; }

		[Outlet]
		AppKit.NSBox NotSyncBox { get; set; }

		[Outlet]
		AppKit.NSScrollView ScrollView { get; set; }

		[Outlet]
		AppKit.NSImageView TooltipEmail { get; set; }

		[Outlet]
		AppKit.NSImageView TooltipKampagnen { get; set; }

		[Outlet]
		AppKit.NSImageView TooltipSignaturen { get; set; }

		[Outlet]
		AppKit.NSTextField txtEmailAdresses { get; set; }

		[Outlet]
		AppKit.NSTextField txtSignatures { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (Img_Check != null) {
				Img_Check.Dispose ();
				Img_Check = null;
			}

			if (boxCampaigns != null) {
				boxCampaigns.Dispose ();
				boxCampaigns = null;
			}

			if (boxEmails != null) {
				boxEmails.Dispose ();
				boxEmails = null;
			}

			if (boxSignaturen != null) {
				boxSignaturen.Dispose ();
				boxSignaturen = null;
			}

			if (btnSync != null) {
				btnSync.Dispose ();
				btnSync = null;
			}

			if (CampaignListView != null) {
				CampaignListView.Dispose ();
				CampaignListView = null;
			}

			if (HeightConstrain != null) {
				HeightConstrain.Dispose ();
				HeightConstrain = null;
			}

			if (lblKampagnen != null) {
				lblKampagnen.Dispose ();
				lblKampagnen = null;
			}

			if (lblNotActivatedEnd != null) {
				lblNotActivatedEnd.Dispose ();
				lblNotActivatedEnd = null;
			}

			if (lblNotActivatedOne != null) {
				lblNotActivatedOne.Dispose ();
				lblNotActivatedOne = null;
			}

			if (lblNotActivatedStart != null) {
				lblNotActivatedStart.Dispose ();
				lblNotActivatedStart = null;
			}

			if (lblNotActivatedTwo != null) {
				lblNotActivatedTwo.Dispose ();
				lblNotActivatedTwo = null;
			}

			if (lblSignatures != null) {
				lblSignatures.Dispose ();
				lblSignatures = null;
			}

			if (lblSyncFrom != null) {
				lblSyncFrom.Dispose ();
				lblSyncFrom = null;
			}

			if (lblTitel != null) {
				lblTitel.Dispose ();
				lblTitel = null;
			}

			if (lblTitelCampaign != null) {
				lblTitelCampaign.Dispose ();
				lblTitelCampaign = null;
			}

			if (lblTitelNotActivated != null) {
				lblTitelNotActivated.Dispose ();
				lblTitelNotActivated = null;
			}

			if (lblValidEmail != null) {
				lblValidEmail.Dispose ();
				lblValidEmail = null;
			}

			if (NotSyncBox != null) {
				NotSyncBox.Dispose ();
				NotSyncBox = null;
			}

			if (ScrollView != null) {
				ScrollView.Dispose ();
				ScrollView = null;
			}

			if (TooltipEmail != null) {
				TooltipEmail.Dispose ();
				TooltipEmail = null;
			}

			if (TooltipKampagnen != null) {
				TooltipKampagnen.Dispose ();
				TooltipKampagnen = null;
			}

			if (TooltipSignaturen != null) {
				TooltipSignaturen.Dispose ();
				TooltipSignaturen = null;
			}

			if (txtEmailAdresses != null) {
				txtEmailAdresses.Dispose ();
				txtEmailAdresses = null;
			}

			if (txtSignatures != null) {
				txtSignatures.Dispose ();
				txtSignatures = null;
			}
		}
	}
}
