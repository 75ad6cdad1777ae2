/*
 * Draws a circular badge with a centered text label, used to show a short string such as initials.
 * Text can be set before or after the nib loads: the setter always stores the value, and
 * AwakeFromNib creates the label, copies any stored text into it, then styles the layer. The layer
 * gets a grey 2-point border, a white fill and a corner radius of half the width, so a square view
 * becomes a circle.
 */
using AppKit;
using CoreAnimation;
using CoreGraphics;
using Foundation;
using System;

namespace Solsalor.Mac.Controls
{
    [Register("InitialLabelView")]
    public class InitialLabelView : NSView
    {
        private NSTextField label;
        private string text;
        /// <summary>
        /// Text shown on label
        /// </summary>
        public string Text
        {
            get { return text; }
            // Before AwakeFromNib has run, label is still null, so the value is only stored and is
            // shown once the label is built.
            set
            {
                text = value;
                if (label != null)
                    label.StringValue = text;
            }
        }

        public InitialLabelView(IntPtr ptr) : base(ptr)
        {
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            //This label is the initial/text inside inside this surround circle
            label = new NSTextField(new CGRect(0, Bounds.Height / 2 - 22 / 2, Bounds.Width, 26));
            // The label is 26 points tall and its top sits 11 points above the vertical center (22
            // / 2 is integer division). For a 60-point-high view it starts at y = 19.
            label.Editable = false;
            label.Alignment = NSTextAlignment.Center;
            if (Text != null)
            {
                label.StringValue = Text;
            }
            label.DrawsBackground = true;
            label.BackgroundColor = NSColor.Clear;
            label.Bordered = false;
            label.Font = NSFont.SystemFontOfSize(24);
            label.AutoresizingMask = NSViewResizingMask.WidthSizable | NSViewResizingMask.HeightSizable;

            this.WantsLayer = true;
            this.Layer.MasksToBounds = true;
            // Half the width as radius gives a full circle only when the view's width equals its
            // height; otherwise the ends are rounded.
            this.Layer.CornerRadius = this.Bounds.Width / 2;
            this.Layer.BackgroundColor = new CGColor(1, 1, 1);
            this.Layer.BorderWidth = 2f;
            this.Layer.BorderColor = new CGColor(0.6f, 0.6f, 0.6f);
            this.AddSubview(label);
        }
    }
}
