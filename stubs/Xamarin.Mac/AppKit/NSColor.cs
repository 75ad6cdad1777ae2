// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): colours, images, fonts
// and popovers as plain values; nothing is drawn or loaded from an asset catalog.
using System;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSColor : NSObject
    {
        NSColor(string name, nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
            Name = name;
            CGColor = new CGColor(red, green, blue, alpha) { Name = name };
        }

        public string Name { get; }

        public CGColor CGColor { get; }

        public static NSColor White => new NSColor("White", 1, 1, 1, 1);
        public static NSColor Black => new NSColor("Black", 0, 0, 0, 1);
        public static NSColor Clear => new NSColor("Clear", 0, 0, 0, 0);

        /// <summary>A named colour of the asset catalog, kept by its name.</summary>
        public static NSColor FromName(string name) => new NSColor(name, 0, 0, 0, 1);

        public static NSColor FromRgb(nfloat red, nfloat green, nfloat blue) => new NSColor(null, red, green, blue, 1);

        public static NSColor FromRgb(int red, int green, int blue) => new NSColor(null, red / 255f, green / 255f, blue / 255f, 1);
    }

    public class NSImage : NSObject
    {
        public NSImage() { }

        /// <summary>An image from a file or web address, kept by its address.</summary>
        public NSImage(NSUrl url)
        {
            Name = url?.ToString();
        }

        public string Name { get; set; }

        public CGSize Size { get; set; }

        /// <summary>An image of the app's asset catalog, kept by its name.</summary>
        public static NSImage ImageNamed(string name) => name == null ? null : new NSImage { Name = name };
    }

    public class NSFont : NSObject
    {
        public nfloat PointSize { get; private set; }

        public static NSFont SystemFontOfSize(nfloat fontSize) => new NSFont { PointSize = fontSize };
    }

    public class NSPopover : NSResponder
    {
        public CGSize ContentSize { get; set; }
        public NSPopoverBehavior Behavior { get; set; }
        public bool Animates { get; set; }
        public NSViewController ContentViewController { get; set; }
        public bool Shown { get; private set; }

        public void Show(CGRect relativeToRect, NSView positioningView, NSRectEdge preferredEdge) => Shown = true;

        public void Close() => Shown = false;
    }
}
