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
	[Foundation.RegisterAttribute ("PersonalDataView")]
	partial class PersonalDataView
	{
		[Outlet]
		AppKit.NSButton btnPersonalData { get; set; }

		[Outlet]
		AppKit.NSTextField lblEmailAdress { get; set; }

		[Outlet]
		AppKit.NSTextField lblPersonalDataText { get; set; }

		[Outlet]
		AppKit.NSTextField lblTitel { get; set; }

		[Outlet]
		AppKit.NSScrollView ScrollView { get; set; }

		[Outlet]
		Solsalor.Mac.Controls.PersonalDataStackView StackView { get; set; }

		void ReleaseDesignerOutlets ()
		{
			if (ScrollView != null) {
				ScrollView.Dispose ();
				ScrollView = null;
			}

			if (btnPersonalData != null) {
				btnPersonalData.Dispose ();
				btnPersonalData = null;
			}

			if (StackView != null) {
				StackView.Dispose ();
				StackView = null;
			}

			if (lblEmailAdress != null) {
				lblEmailAdress.Dispose ();
				lblEmailAdress = null;
			}

			if (lblPersonalDataText != null) {
				lblPersonalDataText.Dispose ();
				lblPersonalDataText = null;
			}

			if (lblTitel != null) {
				lblTitel.Dispose ();
				lblTitel = null;
			}
		}
	}
}
