/*
 * Contract that fetches signatures for a list of email addresses asynchronously.
 */
using Solsalor.Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Solsalor.Core.Interfaces
{
    public interface ISignatureServer
    {
        Task<SignatureServerResponse> GetEmailSignatures(List<string> emailAdressses);
    }
}
