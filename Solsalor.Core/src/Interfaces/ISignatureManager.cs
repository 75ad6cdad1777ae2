/*
 * Contract binding a mail client to signature work: creating campaigns, listing mappings and
 * deleting all signatures.
 */
using Solsalor.Core.Models;
using System.Collections.Generic;

namespace Solsalor.Core.Interfaces
{
    public interface ISignatureManager
    {
        IEmailClient EmailClient { get; set; }

        bool CreateCampaign(Signature signature, Campaign campaign);

        List<Mapping> GetMappings();

        bool DeleteAllSignature();
    }
}
