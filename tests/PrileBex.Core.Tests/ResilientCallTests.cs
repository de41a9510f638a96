using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PrileBex.Core.Services;
using Polly;
using Xunit;

namespace PrileBex.Core.Tests
{
    public class ResilientCallTests
    {
        [Fact]
        public async Task AFailingAnswerIsAskedAgain()
        {
            var calls = 0;

            var result = await ResilientCall.ExecuteWithRetry(() =>
                Task.FromResult(new HttpResponseMessage(++calls == 1 ? HttpStatusCode.ServiceUnavailable : HttpStatusCode.OK)));

            Assert.Equal((OutcomeType.Successful, HttpStatusCode.OK, 2), (result.Outcome, result.Result.StatusCode, calls));
        }

        [Fact]
        public async Task ANetworkErrorEndsAsAFailureOnceTheRetriesAreUsed()
        {
            var calls = 0;

            var result = await ResilientCall.ExecuteWithRetry(() =>
            {
                calls++;
                throw new HttpRequestException("down");
            }, 1);

            Assert.Equal((OutcomeType.Failure, 2), (result.Outcome, calls));
            Assert.IsType<HttpRequestException>(result.FinalException);
        }
    }
}
