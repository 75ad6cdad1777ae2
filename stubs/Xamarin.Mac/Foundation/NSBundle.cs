// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the main bundle.
using System;
using System.Linq;

namespace Foundation
{
    public partial class NSBundle : NSObject
    {
        static readonly Lazy<NSBundle> main = new Lazy<NSBundle>(() => new NSBundle());

        public static NSBundle MainBundle => main.Value;

        /// <summary>The user's languages, most preferred first, from the process's language settings (LANGUAGE, LC_ALL, LC_MESSAGES, LANG).</summary>
        public string[] PreferredLocalizations
        {
            get
            {
                var setting = new[] { "LANGUAGE", "LC_ALL", "LC_MESSAGES", "LANG" }
                    .Select(Environment.GetEnvironmentVariable)
                    .FirstOrDefault(v => !string.IsNullOrEmpty(v) && v != "C" && v != "POSIX");
                var languages = (setting ?? "en").Split(':')
                    .Select(l => l.Split('.', '_', '-')[0])
                    .Where(l => l.Length > 0)
                    .ToArray();
                return languages.Length > 0 ? languages : new[] { "en" };
            }
        }
    }
}
