// Stand-in for Xamarin.Android.Net.AndroidClientHandler, the handler that sends requests through
// the phone's network stack; here it sends them through .NET's.
using System.Net.Http;

namespace Xamarin.Android.Net
{
    public class AndroidClientHandler : HttpClientHandler
    {
    }
}
