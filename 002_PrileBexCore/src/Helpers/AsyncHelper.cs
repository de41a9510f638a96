namespace PrileBex.Core.Helpers
{
    using System;
    using System.Threading.Tasks;

    public static class AsyncHelper
    {
        /// <summary>
        /// Runs the work on the thread pool and waits for it, so a caller on the UI thread cannot
        /// deadlock on its own context. An exception comes out as thrown, not wrapped.
        /// </summary>
        public static void RunSync(Func<Task> func)
        {
            Task.Run(func).GetAwaiter().GetResult();
        }
    }
}
