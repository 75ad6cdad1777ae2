/*
 * Contract for listing languages with integer IDs, reading and setting the default language,
 * converting between names and IDs, and signaling changes.
 */
using System;
using System.Collections.Generic;

namespace Solsalor.Core.Interfaces
{
    public interface ILanguageHelper
    {
        event EventHandler LanguageChanged;
        Dictionary<string, int> GetLanguages();
        bool SetDefaultLanguage(string language);
        string GetDefaultLanguage();
        string GetLanguageForID(int id);
        int GetLanguageIDForLanguage(string language);
    }
}
