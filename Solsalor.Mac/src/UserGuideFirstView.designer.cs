// WARNING
//
// This file has been generated automatically by Visual Studio for Mac.
// It will be regenerated with the next build. Manual edits given
// below will be lost.
//

using Foundation;
using System.CodeDom.Compiler;
using Solsalor.Mac.Controls;

namespace Solsalor.Mac
{
	partial class UserGuideFirstView
	{

		[Outlet]
		AppKit.NSImageView First_Img { get; set; }

		[Outlet]
		AppKit.NSView FirstView { get; set; }

		[Outlet]
		Solsalor.Mac.Controls.CursorButton PermissionsBox { get; set; }

        [Outlet]
		AppKit.NSView SecondView { get; set; }

		[Outlet]
		AppKit.NSTextField UesrGuideLbl1 { get; set; }

		[Outlet]
		AppKit.NSTextField UesrGuideLbl2 { get; set; }

		[Outlet]
		AppKit.NSTextField UesrGuideLbl3 { get; set; }

		[Outlet]
		AppKit.NSTextField UesrGuideNoteText { get; set; }

		[Outlet]
		Solsalor.Mac.Controls.CursorButton UnderstandBox { get; set; }

        [Outlet]
        AppKit.NSBox Box { get; set; }


        void ReleaseDesignerOutlets ()
		{
			if (First_Img != null) {
				First_Img.Dispose ();
				First_Img = null;
			}

			if (FirstView != null) {
				FirstView.Dispose ();
				FirstView = null;
			}

			if (PermissionsBox != null) {
				PermissionsBox.Dispose ();
				PermissionsBox = null;
			}

			if (SecondView != null) {
				SecondView.Dispose ();
				SecondView = null;
			}

			if (UesrGuideLbl1 != null) {
				UesrGuideLbl1.Dispose ();
				UesrGuideLbl1 = null;
			}

			if (UesrGuideLbl2 != null) {
				UesrGuideLbl2.Dispose ();
				UesrGuideLbl2 = null;
			}

			if (UesrGuideLbl3 != null) {
				UesrGuideLbl3.Dispose ();
				UesrGuideLbl3 = null;
			}

			if (UesrGuideNoteText != null) {
				UesrGuideNoteText.Dispose ();
				UesrGuideNoteText = null;
			}

			if (UnderstandBox != null) {
				UnderstandBox.Dispose ();
				UnderstandBox = null;
			}

			if (Box != null) {
				Box.Dispose ();
				Box = null;
			}
		}
	}
}
