/*
 * An NSImageView that raises plain C# events when the pointer enters or leaves it. Pointer
 * tracking is set up in the constructor, and the AppKit mouse callbacks are forwarded to
 * subscribers.
 */
using System;
using AppKit;
using CoreGraphics;
using Foundation;

namespace Solsalor.Mac.Controls
{
    // provides events for MouseEntered and MouseExited for NSImageView
    // used for tooltips
    public class TooltipImageView : NSImageView
    {
        public delegate void MouseEventHandler (object sender, EventArgs e);
        public event MouseEventHandler OnMouseEntered;
        public event MouseEventHandler OnMouseExited;

        public TooltipImageView (CGRect rect) : base(rect)
        {
            this.Initialize();

        }

        void Initialize()
        {
            // The tracked rectangle is the Bounds at construction time and is not updated later.
            // ActiveAlways keeps the events firing even when the app is not active.
            NSTrackingArea ta = new NSTrackingArea(this.Bounds, NSTrackingAreaOptions.MouseEnteredAndExited | NSTrackingAreaOptions.ActiveAlways, this, null);
            this.AddTrackingArea(ta);
        }

        public override void MouseEntered(NSEvent theEvent)
        {
            base.MouseEntered(theEvent);

            if (this.OnMouseEntered != null)
                this.OnMouseEntered(this, new EventArgs());
        }

        public override void MouseExited(NSEvent theEvent)
        {
            // Subscribers are notified before the base handler runs, the reverse of the order in
            // MouseEntered.
            if (this.OnMouseExited != null)
                this.OnMouseExited(this, new EventArgs());

            base.MouseExited(theEvent);
        }
    }
}
