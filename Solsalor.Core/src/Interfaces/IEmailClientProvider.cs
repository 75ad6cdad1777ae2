/*
 * Contract that lists the available mail clients, finds one by ID and exposes a provider map.
 */
using System.Collections.Generic;

namespace Solsalor.Core.Interfaces
{
    public interface IEmailClientProvider
    {
        System.Collections.Generic.Dictionary<string, string> EmailProvider { get; }

        System.Collections.Generic.List<IEmailClient> GetEmailClients();

        IEmailClient GetClientForId(string id);

        void GetOutlookEmail();

        void SendEmailToAdmin();
    }
}
