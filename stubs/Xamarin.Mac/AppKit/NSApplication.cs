// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the shared application,
// whether it is in front, and the end of a sheet (nothing is shown, so nothing is to be closed).
namespace AppKit
{
    public partial class NSApplication
    {
        public static NSApplication SharedApplication { get; } = new NSApplication();

        public bool Active { get; private set; }

        public void ActivateIgnoringOtherApps(bool flag)
        {
            Active = true;
        }

        public void EndSheet(NSWindow sheet)
        {
        }
    }
}
