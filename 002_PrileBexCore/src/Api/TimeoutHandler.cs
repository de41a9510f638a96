namespace PrileBex.Core.Api
{
    using System;
    using System.Net.Http;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Gives each request Constants.HttpClientTimeout. A request that runs longer is cancelled and
    /// ends in a TimeoutException, which ResilientCall retries; a cancel by the caller stays a
    /// cancel.
    /// </summary>
    public class TimeoutHandler : DelegatingHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            timeout.CancelAfter(Constants.HttpClientTimeout);
            try
            {
                return await base.SendAsync(request, timeout.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (!cancellationToken.IsCancellationRequested)
            {
                throw new TimeoutException($"The request to {request.RequestUri} took longer than {Constants.HttpClientTimeout}.");
            }
        }
    }
}
