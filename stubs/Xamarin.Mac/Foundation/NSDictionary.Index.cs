// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): a dictionary's values
// by key, as the bundle's Info.plist gives them.
namespace Foundation
{
    public partial class NSDictionary
    {
        /// <summary>The value of the key (a string value as an NSString), or null.</summary>
        public NSObject this[string key] =>
            !values.TryGetValue(key, out var value) || value == null ? null : value as NSObject ?? new NSString(value.ToString());
    }
}
