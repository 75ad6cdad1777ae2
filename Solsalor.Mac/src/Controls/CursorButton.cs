using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Solsalor.Mac.Controls
{
	[Register ("CursorButton")]
	public class CursorButton : NSButton
	{
		#region Constructors

		public CursorButton()
		{
		}

		// Called when created directly from a XIB file
		public CursorButton(IntPtr ptr)
			: base (ptr)
		{
		}

		// Called when created programmatically
        public CursorButton(CGRect rect)
			: base(rect)
		{

        }

		#endregion
		public override void ResetCursorRects()
		{
			base.ResetCursorRects();
			this.AddCursorRect(this.Bounds, NSCursor.PointingHandCursor);
		}
	}
}
