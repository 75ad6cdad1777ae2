// Plain stand-in for Xamarin.Mac's AppKit (the macOS host is not rebuilt): a window.
namespace AppKit
{
    public partial class NSWindow
    {
    }
}
