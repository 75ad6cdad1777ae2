/*
 * Plain NSView subclass whose IsFlipped returns true, so subview frames start at the top-left
 * corner and y grows downward.
 */
using AppKit;
using System;

namespace Solsalor.Mac.Controls
{
    public partial class FlippedView : NSView
    {
        #region Constructors

        // Called when created from unmanaged code
        public FlippedView(IntPtr ptr) : base (ptr)
        {
        }

        #endregion

        public override bool IsFlipped
        {
            get { return true; }
        }
    }
}
