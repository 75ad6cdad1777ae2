// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): the shared application,
// whether it is in front, and the window of the modal alert that waits for its answer. The console's
// alert reads its answer straight from the input and the run loop waits meanwhile, so there is no
// modal loop to abort.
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

        public NSWindow ModalWindow { get; internal set; }

        public void AbortModal()
        {
        }
    }
}
