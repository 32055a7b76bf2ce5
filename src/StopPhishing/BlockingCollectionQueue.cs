/*
 * Enqueue returns at once, because the collection is unbounded. A single worker thread, started by
 * the static constructor on first use of the class, takes the actions in the order they were
 * added.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;

using SpamBeeOutlookAddin;

namespace StopPhishing
{
    // runs the enqueued actions one after the other on a background thread
    static class BlockingCollectionQueue
    {
        private static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static BlockingCollectionQueue()
        {
            Thread worker = new Thread(() =>
            {
                foreach (Action action in queue.GetConsumingEnumerable())
                {
                    try
                    {
                        // Exceptions are logged and the loop goes on, so one failing action does
                        // not stop the ones after it.
                        action();
                    }
                    catch (Exception e)
                    {
                        AddinModule.DebugWriteLine("BlockingCollectionQueue - Exception:" + e.Message + " " + e.StackTrace, true);
                    }
                }
            });
            // As a background thread, the worker does not keep the process alive when the host
            // exits.
            worker.IsBackground = true;
            worker.Start();
        }

        internal static void Enqueue(Action action)
        {
            queue.Add(action);
        }
    }
}
