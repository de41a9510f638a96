/*
 * Builds the app's HttpClient by wrapping the native Android handler in a TimeoutHandler and
 * fixing the base address.
 */
using System;
using System.Net.Http;

using Xamarin.Android.Net;

using PrileBex.Core.Api;

namespace PrileBex.Droid
{
    public static class BomApiHttpClient
    {
        public static HttpClient Create(Uri baseAddress)
        {
            var handler = new TimeoutHandler
            {
                InnerHandler = new AndroidClientHandler()
            };

            // Passing true means disposing the client also disposes the handler chain, and
            // ConnectionClose asks for each connection to close after its response.
            var client = new HttpClient(handler, true)
            {
                BaseAddress = baseAddress,
                DefaultRequestHeaders =
                {
                    ConnectionClose = true
                }
            };
            return client;
        }
    }
}
