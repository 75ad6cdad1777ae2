/*
 * Contract supplying an HttpMessageHandler for HTTP calls.
 */
using System.Net.Http;

namespace Solsalor.Core.Interfaces
{
    public interface INetworkClient
    {
        HttpMessageHandler GetClient();
    }
}
