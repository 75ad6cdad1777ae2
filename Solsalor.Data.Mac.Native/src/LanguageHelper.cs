/*
 * Keeps the interface language as a culture code in NSUserDefaults under "DefaultLanguage" and
 * maps the two supported codes to numeric IDs. SetDefaultLanguage stores a code and raises
 * LanguageChanged. When nothing is stored yet, GetDefaultLanguage goes through SetDefaultLanguage,
 * so the first read also raises the event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;
using Solsalor.Core.Interfaces;

namespace Solsalor.Data.Mac.Native
{
    public class LanguageHelper : ILanguageHelper
    {
        public event EventHandler LanguageChanged;


        private Dictionary<string, int> languages = new Dictionary<string, int>();

        public LanguageHelper()
        {
            this.languages.Add("de-DE", 0);
            this.languages.Add("en-US", 1);
        }
        public string GetDefaultLanguage()
        {
            var language = NSUserDefaults.StandardUserDefaults.StringForKey("DefaultLanguage");
            if (language == null)
            {
                // Falls back to the first key the dictionary enumerates.
                language = languages.Keys.FirstOrDefault();
                this.SetDefaultLanguage(language);
            }

            return language;
        }

        public Dictionary<string, int> GetLanguages()
        {
            return this.languages;
        }

        public bool SetDefaultLanguage(string language)
        {
            NSUserDefaults.StandardUserDefaults.SetString(language, "DefaultLanguage");

            if (this.LanguageChanged != null)
            {
                this.LanguageChanged(this, new EventArgs());
            }

            return true;
        }

        public string GetLanguageForID(int id)
        {
            // An unknown ID matches no entry, so the default pair is used and null is returned.
            return languages.FirstOrDefault(d => d.Value == id).Key;
        }

        public int GetLanguageIDForLanguage(string language)
        {
            // Throws KeyNotFoundException for a code that is not in the map.
            return languages[language];
        }

    }
}
