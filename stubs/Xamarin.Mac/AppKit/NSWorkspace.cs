// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the workspace prints the
// URL or path it is asked to open or reveal, and lists no running applications.
using System;
using Foundation;

namespace AppKit
{
    public partial class NSWorkspace : NSObject
    {
        public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

        public NSRunningApplication[] RunningApplications => new NSRunningApplication[0];

        public bool OpenUrl(NSUrl url)
        {
            Console.WriteLine("Open: " + url);
            return true;
        }

        public bool SelectFile(string fullPath, string rootFullPath)
        {
            Console.WriteLine("Reveal: " + fullPath);
            return true;
        }
    }

    public partial class NSRunningApplication : NSObject
    {
        public string BundleIdentifier { get; set; }
    }
}
