// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the application's
// delegate, which NSApplication.Main makes from the main storyboard.
using Foundation;

namespace AppKit
{
    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification) { }

        public virtual void WillTerminate(NSNotification notification) { }

        /// <summary>Asked when the user opens the running app again (its dock icon).</summary>
        public virtual bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows) => true;
    }
}
