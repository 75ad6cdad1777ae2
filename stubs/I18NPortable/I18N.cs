// Stand-in for I18NPortable (not served by the registry): texts by key from locale files embedded
// in an assembly (resource names ending in .<locale>.txt, one "key = value" a line), with only the
// members this repository calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;

namespace I18NPortable
{
    public interface II18N : INotifyPropertyChanged
    {
        string this[string key] { get; }
        string Locale { get; set; }
        II18N SetNotFoundSymbol(string symbol);
        II18N SetFallbackLocale(string locale);
        II18N Init(Assembly hostAssembly);
        string Translate(string key, params object[] args);
    }

    public class I18N : II18N
    {
        static readonly Lazy<I18N> current = new Lazy<I18N>(() => new I18N());

        public static II18N Current => current.Value;

        readonly Dictionary<string, string> resourceNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Dictionary<string, string> texts = new Dictionary<string, string>();
        Assembly assembly;
        string notFoundSymbol = "?";
        string fallbackLocale;
        string locale;

        public event PropertyChangedEventHandler PropertyChanged;

        public string this[string key] => Translate(key);

        public string Locale
        {
            get => locale;
            set
            {
                var chosen = value != null && resourceNames.ContainsKey(value) ? value : fallbackLocale;
                if (chosen == null || !resourceNames.ContainsKey(chosen))
                    chosen = resourceNames.Keys.FirstOrDefault();
                locale = chosen;
                texts = Load(chosen);
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Locale"));
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Item[]"));
            }
        }

        public II18N SetNotFoundSymbol(string symbol)
        {
            notFoundSymbol = symbol;
            return this;
        }

        public II18N SetFallbackLocale(string locale)
        {
            fallbackLocale = locale;
            return this;
        }

        /// <summary>Finds the locale files embedded in the assembly and loads the fallback locale.</summary>
        public II18N Init(Assembly hostAssembly)
        {
            assembly = hostAssembly;
            resourceNames.Clear();
            foreach (var name in hostAssembly.GetManifestResourceNames().Where(n => n.EndsWith(".txt", StringComparison.OrdinalIgnoreCase)))
            {
                var withoutExtension = name.Substring(0, name.Length - 4);
                resourceNames[withoutExtension.Substring(withoutExtension.LastIndexOf('.') + 1)] = name;
            }
            // Only the fallback locale is loaded here, falling back further to the first locale
            // file found. I18NPortable's Init first tries the device's current culture and uses
            // the fallback locale only when that culture has no locale file.
            Locale = fallbackLocale;
            return this;
        }

        public string Translate(string key, params object[] args)
        {
            if (key == null || !texts.TryGetValue(key, out var text))
                return notFoundSymbol + key + notFoundSymbol;
            return args != null && args.Length > 0 ? string.Format(text, args) : text;
        }

        Dictionary<string, string> Load(string localeName)
        {
            var result = new Dictionary<string, string>();
            if (localeName == null)
                return result;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resourceNames[localeName])))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var separator = line.IndexOf('=');
                    if (separator <= 0 || line.TrimStart().StartsWith("#", StringComparison.Ordinal))
                        continue;
                    result[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim().Replace("\\n", "\n");
                }
            }
            return result;
        }
    }

    public static class I18NExtensions
    {
        public static string Translate(this string key, params object[] args) => I18N.Current.Translate(key, args);
    }
}
