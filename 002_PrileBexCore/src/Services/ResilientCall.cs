namespace PrileBex.Core.Services
{
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Polly;

    /// <summary>
    /// Runs an API call again when it throws a network error or a timeout, or answers with a
    /// non-success status, waiting 1 s, 2 s, 3 s ... between tries. Nothing is thrown: the
    /// PolicyResult holds the answer (Outcome Successful, Result) or the last failure (Outcome
    /// Failure, with FinalException or FinalHandledResult).
    /// </summary>
    public static class ResilientCall
    {
        public static Task<PolicyResult<HttpResponseMessage>> ExecuteWithRetry(Func<Task<HttpResponseMessage>> action, int retryCount = 3)
        {
            return Policy
                .Handle<HttpRequestException>()
                .Or<TimeoutException>()
                .OrResult<HttpResponseMessage>(response => !response.IsSuccessStatusCode)
                .WaitAndRetryAsync(retryCount, attempt => TimeSpan.FromSeconds(attempt))
                .ExecuteAndCaptureAsync(action);
        }
    }
}
