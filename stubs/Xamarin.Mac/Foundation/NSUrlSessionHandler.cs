// Plain stand-in for Xamarin.Mac's Foundation (the macOS host is not rebuilt): the URLSession
// message handler, handing every request on to .NET's HttpClientHandler.
using System.Net.Http;

namespace Foundation
{
    public partial class NSUrlSessionHandler : HttpClientHandler
    {
    }
}
