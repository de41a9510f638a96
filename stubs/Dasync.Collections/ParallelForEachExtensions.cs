// Stand-in for Dasync.Collections.ParallelForEachExtensions: runs an async action for every item
// with at most maxDegreeOfParallelism running at a time. No new item starts once the token is
// cancelled or an action has failed; the failures are thrown together once the running ones end.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Dasync.Collections
{
    public static class ParallelForEachExtensions
    {
        public static async Task ParallelForEachAsync<T>(this IEnumerable<T> collection, Func<T, Task> asyncItemAction, int maxDegreeOfParallelism, CancellationToken cancellationToken = default)
        {
            if (maxDegreeOfParallelism < 1)
                maxDegreeOfParallelism = Environment.ProcessorCount;

            using var slots = new SemaphoreSlim(maxDegreeOfParallelism);
            var running = new List<Task>();
            var failed = 0;
            try
            {
                foreach (var item in collection)
                {
                    await slots.WaitAsync(cancellationToken).ConfigureAwait(false);
                    if (Volatile.Read(ref failed) != 0)
                    {
                        slots.Release();
                        break;
                    }
                    running.Add(Run(item));
                }
            }
            finally
            {
                await Task.WhenAll(running).ContinueWith(_ => { }, TaskScheduler.Default).ConfigureAwait(false);
            }

            cancellationToken.ThrowIfCancellationRequested();
            await Task.WhenAll(running).ConfigureAwait(false);

            async Task Run(T item)
            {
                try
                {
                    await asyncItemAction(item).ConfigureAwait(false);
                }
                catch
                {
                    Interlocked.Exchange(ref failed, 1);
                    throw;
                }
                finally
                {
                    slots.Release();
                }
            }
        }
    }
}
