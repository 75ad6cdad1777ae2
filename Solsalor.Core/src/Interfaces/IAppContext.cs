/*
 * Contract for shared application state: the user, last sync time, server URLs, which mail clients
 * to use, the version and whether this is the first sync.
 */
using Solsalor.Core.Models;
using System;
using System.Collections.Generic;

namespace Solsalor.Core.Interfaces
{
    public interface IAppContext
    {
        Dictionary<string, string> Settings { get; set; }
        string Username { get; set; }
        DateTime LastSync { get; set; }
        string ApiUrl { get; set; }
        string BaseUrl { get; set; }
        bool UseAppleMail { get; set; }
        bool UseOutlookMac { get; set; }
        string Version { get; set; }
        bool IsFirstSync { get; set; }
       
    }
}
