// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): a window is a frame
// around its content view controller's view; the console host prints the visible ones.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public partial class NSWindow : NSResponder
    {
        NSViewController contentViewController;
        NSView contentView;
        string title;
        bool visible;

        public NSWindow() { }

        public NSWindow(IntPtr handle) : base(handle) { }

        public NSWindow(CGRect contentRect, NSWindowStyle aStyle, NSBackingStore bufferingType, bool deferCreation)
        {
            Frame = contentRect;
            StyleMask = aStyle;
        }

        public event EventHandler WillClose;

        public string Identifier { get; set; }

        /// <summary>The title set, else the content view controller's title, as AppKit shows it.</summary>
        public string Title
        {
            get => title ?? contentViewController?.Title ?? string.Empty;
            set => title = value;
        }

        public CGRect Frame { get; set; }

        public NSWindowStyle StyleMask { get; set; }

        public NSViewController ContentViewController
        {
            get => contentViewController;
            set
            {
                contentViewController = value;
                ContentView = value?.View;
            }
        }

        public NSView ContentView
        {
            get => contentView;
            set
            {
                if (contentView != null)
                    contentView.HostWindow = null;
                contentView = value;
                if (value != null)
                {
                    value.RemoveFromSuperview();
                    value.HostWindow = this;
                }
                NSApplication.ViewTreeChanged();
            }
        }

        /// <summary>Shows or hides the window; a shown window comes to the front of the application's windows.</summary>
        public bool IsVisible
        {
            get => visible;
            set
            {
                visible = value;
                if (value)
                    NSApplication.BringToFront(this);
                NSApplication.ViewTreeChanged();
            }
        }

        public void MakeKeyAndOrderFront(NSObject sender) => IsVisible = true;

        public void Center() { }

        /// <summary>Takes the window off the screen; it stays among the application's windows until it is disposed.</summary>
        public void Close()
        {
            WillClose?.Invoke(this, EventArgs.Empty);
            IsVisible = false;
        }

        /// <summary>Releases the window: it leaves the application's windows.</summary>
        public override void Dispose()
        {
            NSApplication.Forget(this);
            base.Dispose();
        }

        /// <summary>As a click on the close button: closes the window.</summary>
        public void PerformClose(NSObject sender) => Close();
    }
}
