// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the responder and the
// view tree. Views keep their values and draw nothing; the console host prints them.
using System;
using System.Collections.Generic;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSResponder : NSObject
    {
        public NSResponder() { }

        public NSResponder(IntPtr handle) : base(handle) { }

        public NSResponder(NSCoder coder) { }
    }

    public class NSView : NSResponder
    {
        readonly List<NSView> subviews = new List<NSView>();
        CALayer layer;

        public NSView() { }

        public NSView(IntPtr handle) : base(handle) { }

        public NSView(NSCoder coder) : base(coder) { }

        public NSView(CGRect frameRect)
        {
            Frame = frameRect;
        }

        /// <summary>The outlet name the storyboard gave this view, by which the console reaches it.</summary>
        internal string OutletName { get; set; }

        /// <summary>The view controller whose view this is.</summary>
        internal NSViewController ViewController { get; set; }

        internal NSWindow HostWindow { get; set; }

        public virtual CGRect Frame { get; set; }

        /// <summary>
        /// Always at origin 0,0 and sized from Frame, with no setter; AppKit lets a view's bounds
        /// be set apart from its frame.
        /// </summary>
        public CGRect Bounds => new CGRect(0, 0, Frame.Width, Frame.Height);

        public bool Hidden { get; set; }

        public NSViewResizingMask AutoresizingMask { get; set; }

        public bool WantsLayer { get; set; }

        public CALayer Layer
        {
            // Makes a layer on first read even when WantsLayer is false, whereas AppKit gives no
            // layer to a view that is not layer-backed.
            get => layer ?? (layer = new CALayer());
            set => layer = value;
        }

        public bool NeedsDisplay { get; set; }

        public string ToolTip { get; set; }

        public string Identifier { get; set; }

        public virtual bool IsFlipped => false;

        public NSView Superview { get; private set; }

        public NSView[] Subviews => subviews.ToArray();

        /// <summary>The window whose content holds this view, if any.</summary>
        public NSWindow Window
        {
            get
            {
                var view = this;
                while (view.Superview != null)
                    view = view.Superview;
                return view.HostWindow;
            }
        }

        public virtual void AddSubview(NSView aView)
        {
            aView.RemoveFromSuperview();
            subviews.Add(aView);
            aView.Superview = this;
            NSApplication.ViewTreeChanged();
        }

        public virtual void RemoveFromSuperview()
        {
            if (Superview == null)
                return;
            var parent = Superview;
            parent.subviews.Remove(this);
            Superview = null;
            NSApplication.ViewTreeChanged();
        }

        public virtual void DrawRect(CGRect dirtyRect) { }

        public virtual void ResetCursorRects() { }

        /// <summary>
        /// Records nothing; AppKit keeps the rectangle so the cursor changes over it.
        /// </summary>
        public void AddCursorRect(CGRect aRect, NSCursor cursor) { }

        public void AddTrackingArea(NSTrackingArea trackingArea) { }

        public virtual void MouseEntered(NSEvent theEvent) { }

        public virtual void MouseExited(NSEvent theEvent) { }

        /// <summary>
        /// Returns the rectangle unchanged, where AppKit converts it into the other view's
        /// coordinates.
        /// </summary>
        public CGRect ConvertRectToView(CGRect aRect, NSView view) => aRect;
    }

    public class NSCursor : NSObject
    {
        public static NSCursor PointingHandCursor { get; } = new NSCursor();
    }

    public class NSEvent : NSObject
    {
    }

    public class NSTrackingArea : NSObject
    {
        /// <summary>
        /// Owner and userInfo are dropped here, though AppKit keeps both on the tracking area.
        /// </summary>
        public NSTrackingArea(CGRect rect, NSTrackingAreaOptions options, NSObject owner, NSDictionary userInfo)
        {
            Rect = rect;
            Options = options;
        }

        public CGRect Rect { get; }
        public NSTrackingAreaOptions Options { get; }
    }

    public class NSLayoutConstraint : NSObject
    {
        public nfloat Constant { get; set; }
    }
}
