using Foundation;

namespace Solsalor.Mac.Views
{
	partial class TrialOverView
	{
		[Outlet]
		AppKit.NSTextField Lbl1 { get; set; }

		[Outlet]
		AppKit.NSTextField Lbl2 { get; set; }

		[Outlet]
		Solsalor.Mac.Controls.CursorButton MsgBtn { get; set; }

		void ReleaseDesignerOutlets()
		{
			if (Lbl1 != null)
			{
				Lbl1.Dispose();
				Lbl1 = null;
			}

			if (Lbl2 != null)
			{
				Lbl2.Dispose();
				Lbl2 = null;
			}

			if (MsgBtn != null)
			{
				MsgBtn.Dispose();
				MsgBtn = null;
			}
		}
	}
}
