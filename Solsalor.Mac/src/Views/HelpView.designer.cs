// WARNING
//
// This file has been generated automatically by Xamarin Studio to store outlets and
// actions made in the UI designer. If it is removed, they will be lost.
// Manual changes to this file may not be handled correctly.
//
using Foundation;
using System.CodeDom.Compiler;

namespace Solsalor.Mac.Views
{
	[Foundation.RegisterAttribute ("HelpView")]
	partial class HelpView
	{
		[Outlet]
		AppKit.NSButton Btn_CheckPermissions { get; set; }

		[Outlet]
		AppKit.NSTextField lblContactPerson { get; set; }

		[Outlet]
		AppKit.NSTextField lblEmailAdress { get; set; }

		[Outlet]
		AppKit.NSTextField lblHelpText { get; set; }

		[Outlet]
		AppKit.NSTextField lblManager { get; set; }

		[Outlet]
		AppKit.NSTextField lblTitel { get; set; }

		[Outlet]
		AppKit.NSBox Box { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (Btn_CheckPermissions != null) {
				Btn_CheckPermissions.Dispose ();
				Btn_CheckPermissions = null;
			}

			if (lblContactPerson != null) {
				lblContactPerson.Dispose ();
				lblContactPerson = null;
			}

			if (lblEmailAdress != null) {
				lblEmailAdress.Dispose ();
				lblEmailAdress = null;
			}

			if (lblHelpText != null) {
				lblHelpText.Dispose ();
				lblHelpText = null;
			}

			if (lblManager != null) {
				lblManager.Dispose ();
				lblManager = null;
			}

			if (lblTitel != null) {
				lblTitel.Dispose ();
				lblTitel = null;
			}

			if (Box != null) {
				Box.Dispose ();
				Box = null;
			}
		}
	}
}
