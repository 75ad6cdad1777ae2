/*
 * A storyboard-backed controller for the overview screen. In `ViewDidLoad`, once the outlets are
 * connected, it binds them to `OverviewViewModel`. The sync button runs `SyncCommand`, and the
 * summary label shows `Summary`. The fixed labels show localized strings looked up by key. Two
 * image views show whether Apple Mail and Outlook are in use, through the "BoolToImage" converter.
 * `ReleaseDesignerOutlets` disposes the outlets afterwards.
 */
using System.Drawing;

using AppKit;
using Foundation;
using Solsalor.Core;
using Solsalor.Core.Interfaces;
using Solsalor.Core.ViewModels;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Mac.Views;

namespace Solsalor.Mac.Views
{
	/// <summary>
	/// The controller is created from the "Main" storyboard, under the registered class name
	/// "OverviewView".
	/// </summary>
	[MvxFromStoryboard("Main")]
	[Register ("OverviewView")]
	public class OverviewView : MvxViewController<OverviewViewModel>
	{
		#region Constructors

		public OverviewView(System.IntPtr handle) : base(handle)
		{
		}

		#endregion

		#region Override Methods

		public override void ViewDidLoad()
		{
			base.ViewDidLoad();

			// For the Melvalin app only, the title label gets its own colour before bindings
			// apply.
			if(App.IsMelvalinApp)
			{
				lblTItel.TextColor = NSColor.FromRgb(106, 103, 255);
			}

			var set = this.CreateBindingSet<OverviewView, OverviewViewModel>();

			set.Bind(btnSync).To(ov => ov.SyncCommand);
			set.Bind(lblSummary).To(ov => ov.Summary);

			// Each string binding reads the view model's `Strings` indexer with the given key.
			set.Bind(lblTItel).To("Strings[Overview]");
			set.Bind(lblSyncText).To("Strings[SyncText]");
			set.Bind(lblSyncSettings).To("Strings[SyncSettings]");
			set.Bind(lblTIp).To("Strings[Hint]");
			set.Bind(lblTipText).To("Strings[HintText]");

			// Each mail-client flag becomes an image through the "BoolToImage" converter.
			set.Bind(imgMail).For(t => t.Image).To(vm => vm.AppContext.UseAppleMail).WithConversion("BoolToImage");
			set.Bind(imgOutlook).For(t => t.Image).To(vm => vm.AppContext.UseOutlookMac).WithConversion("BoolToImage");

			// None of the bindings above take effect until `Apply` runs.
			set.Apply();
		}
		#endregion

		#region Outlets

		[Outlet]
		NSButton btnSync { get; set; }

		[Outlet]
		NSImageView imgMail { get; set; }

		[Outlet]
		NSImageView imgOutlook { get; set; }

		/// <summary>
		/// This outlet is released in `ReleaseDesignerOutlets` but not bound in `ViewDidLoad`.
		/// </summary>
		[Outlet]
		NSView lblEinleitung { get; set; }

		[Outlet]
		NSTextField lblSummary { get; set; }

		[Outlet]
		NSTextField lblSyncSettings { get; set; }

		[Outlet]
		NSTextField lblSyncText { get; set; }

		[Outlet]
		NSTextField lblTIp { get; set; }

		[Outlet]
		NSTextField lblTipText { get; set; }

		[Outlet]
		NSTextField lblTItel { get; set; }

		/// <summary>
		/// Disposes every connected outlet and sets it to null. A second call skips the outlets
		/// already released.
		/// </summary>
		void ReleaseDesignerOutlets()
		{
			if (lblTItel != null) {
				lblTItel.Dispose();
				lblTItel = null;
			}

			if (btnSync != null) {
				btnSync.Dispose();
				btnSync = null;
			}

			if (imgMail != null) {
				imgMail.Dispose();
				imgMail = null;
			}

			if (imgOutlook != null) {
				imgOutlook.Dispose();
				imgOutlook = null;
			}

			if (lblEinleitung != null) {
				lblEinleitung.Dispose();
				lblEinleitung = null;
			}

			if (lblSummary != null) {
				lblSummary.Dispose();
				lblSummary = null;
			}

			if (lblSyncText != null) {
				lblSyncText.Dispose();
				lblSyncText = null;
			}

			if (lblSyncSettings != null) {
				lblSyncSettings.Dispose();
				lblSyncSettings = null;
			}

			if (lblTIp != null) {
				lblTIp.Dispose();
				lblTIp = null;
			}

			if (lblTipText != null) {
				lblTipText.Dispose();
				lblTipText = null;
			}
		}

		#endregion
	}
}
