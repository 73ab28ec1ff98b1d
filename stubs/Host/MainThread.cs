// Part of the device stand-in: the app's main thread, a queue of posted work that the device runs.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Fenrito.TV.Host
{
    public class MainThread : SynchronizationContext
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            _queue.Add(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>Runs one piece of queued work, waiting for it at most the given time.</summary>
        public bool RunOne(TimeSpan wait)
        {
            if (!_queue.TryTake(out var work, wait))
                return false;
            try
            {
                work();
            }
            catch (Exception ex)
            {
                Console.WriteLine("UNHANDLED " + ex.GetType().Name + ": " + ex.Message);
            }
            return true;
        }
    }
}
