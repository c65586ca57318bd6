// Stand-in for the ModernHttpClient library, which no registry serves: the platform's native
// HTTP stack is replaced by .NET's own handler.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
