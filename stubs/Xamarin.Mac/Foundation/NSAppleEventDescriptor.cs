// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): a script's answer,
// kept as the text osascript printed.
namespace Foundation
{
    public partial class NSAppleEventDescriptor : NSObject
    {
        public NSAppleEventDescriptor(string text)
        {
            StringValue = text;
        }

        public string StringValue { get; }

        public override string ToString() => StringValue;
    }
}
