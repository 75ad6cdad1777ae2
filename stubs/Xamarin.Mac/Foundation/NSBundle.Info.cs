// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the main bundle's
// resources and Info.plist, which lie beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Foundation
{
    public partial class NSBundle
    {
        /// <summary>The folder of the bundle's resources (Info.plist, storyboards): the program's own folder.</summary>
        public string ResourcePath => AppContext.BaseDirectory;

        /// <summary>The Info.plist's keys with their string values.</summary>
        public NSDictionary InfoDictionary
        {
            get
            {
                var path = Path.Combine(ResourcePath, "Info.plist");
                var values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (var key in XDocument.Load(path).Descendants("key"))
                        values[key.Value] = key.ElementsAfterSelf().FirstOrDefault()?.Value;
                return new NSDictionary(values);
            }
        }

        /// <summary>The string value of a key in the bundle's Info.plist, or null.</summary>
        internal string InfoValue(string key) => InfoDictionary[key]?.ToString();
    }
}
