// Stand-in for AsyncAwaitBestPractices.SafeFireAndForgetExtensions: runs a task without awaiting
// it. Its exception goes to onException when one is given; otherwise it is rethrown, unobserved
// by any caller.
using System;
using System.Threading.Tasks;

namespace AsyncAwaitBestPractices
{
    public static class SafeFireAndForgetExtensions
    {
        public static void SafeFireAndForget(this Task task, Action<Exception> onException = null, bool continueOnCapturedContext = false) =>
            HandleSafeFireAndForget(task, continueOnCapturedContext, onException);

        static async void HandleSafeFireAndForget(Task task, bool continueOnCapturedContext, Action<Exception> onException)
        {
            try
            {
                await task.ConfigureAwait(continueOnCapturedContext);
            }
            catch (Exception ex) when (onException != null)
            {
                onException(ex);
            }
        }
    }
}
