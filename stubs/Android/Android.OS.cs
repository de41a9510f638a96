// Stand-in for Mono.Android's Android.OS: Bundle, a map of named values, and Looper, the main
// thread's message loop. Once the main looper is prepared, work posted to the main thread runs
// on it one item at a time, and awaits on that thread come back to it.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        internal void PutAll(Bundle other)
        {
            foreach (var pair in other._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }
    }

    public sealed class Looper : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback Callback, object State)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();

        /// <summary>
        /// Null until PrepareMainLooper is called.
        /// </summary>
        public static Looper MainLooper { get; private set; }

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public static void PrepareMainLooper()
        {
            MainLooper = new Looper();
            SetSynchronizationContext(MainLooper);
        }

        /// <summary>
        /// Runs the main looper's work until Quit; an exception thrown by the work ends the loop,
        /// as it ends the app on a phone.
        /// </summary>
        public static void Loop()
        {
            foreach (var item in MainLooper._queue.GetConsumingEnumerable())
            {
                item.Callback(item.State);
            }
        }

        /// <summary>
        /// Work posted after Quit is dropped.
        /// </summary>
        public void Quit() => _queue.CompleteAdding();

        public override void Post(SendOrPostCallback d, object state)
        {
            try
            {
                _queue.Add((d, state));
            }
            catch (System.InvalidOperationException)
            {
                // The looper has quit.
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
