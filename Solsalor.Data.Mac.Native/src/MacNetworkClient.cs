/*
 * Supplies an NSUrlSessionHandler so HttpClient requests go through Apple's native URLSession
 * networking. Each call returns a new handler.
 */
using Solsalor.Core.Interfaces;
using System.Net.Http;
using Foundation;

namespace Solsalor.Data.Mac.Native
{
    public class MacNetworkClient : INetworkClient
    {
        public HttpMessageHandler GetClient()
        {
            return new NSUrlSessionHandler();
        }
    }
}
