// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the user's defaults,
// kept in memory for the life of the process.
using System.Collections.Generic;

namespace Foundation
{
    public partial class NSUserDefaults : NSObject
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static NSUserDefaults StandardUserDefaults { get; } = new NSUserDefaults();

        /// <summary>The text stored under the key, or null.</summary>
        public string StringForKey(string defaultName)
        {
            lock (values)
            {
                return values.TryGetValue(defaultName, out var value) ? value as string : null;
            }
        }

        public void SetString(string value, string defaultName)
        {
            lock (values)
            {
                values[defaultName] = value;
            }
        }

        public void SetInt(nint value, string defaultName)
        {
            lock (values)
            {
                values[defaultName] = value;
            }
        }
    }
}
