// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): a URL, kept as its
// text.
namespace Foundation
{
    public partial class NSUrl : NSObject
    {
        public NSUrl(string urlString)
        {
            AbsoluteString = urlString;
        }

        public string AbsoluteString { get; }

        public override string ToString() => AbsoluteString;
    }
}
