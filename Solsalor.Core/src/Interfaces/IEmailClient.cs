/*
 * Contract for one mail client: listing its addresses, creating, updating, deleting and listing
 * signatures, adding campaigns and setting default signatures; CreateOrUpdateSignature returns its
 * mappings together with a flag.
 */
using Solsalor.Core.Models;
using System.Collections.Generic;

namespace Solsalor.Core.Interfaces
{
    public interface IEmailClient
    {
        string ID { get; }
        bool CantCampaigns { get; }

        List<string> GetEmailAdresses();

        (List<SignatureMapping>, bool) CreateOrUpdateSignature(Mapping mapping, Signature signature, bool hardSync, bool isDiagnosis, List<SignatureMapping> sm = null);

        bool DeleteSignature(string id);

        List<Signature> GetSignatures();

        bool CreateCampaign(Mapping mapping, Campaign campaign);

        bool SetDefaultSignatures(List<SignatureMapping> signatureMapping, bool isDiagnosis);
    }
}
