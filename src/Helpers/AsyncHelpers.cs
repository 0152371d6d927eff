using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MelbeTor.Helpers
{
    /// <summary>
    /// Runs an async method to completion on the calling thread, pumping its continuations there,
    /// so a constructor can wait for it without deadlocking the UI thread.
    /// </summary>
    public static class AsyncHelpers
    {
        public static void RunSync(Func<Task> task)
        {
            var oldContext = SynchronizationContext.Current;
            var context = new ExclusiveSynchronizationContext();
            SynchronizationContext.SetSynchronizationContext(context);
            // Posting the wrapper makes task() start inside the message loop, with this context
            // current, so its awaits resume on this thread.
            context.Post(async _ =>
            {
                try
                {
                    await task();
                }
                catch (Exception e)
                {
                    // The loop checks Error after each callback and throws it from the calling
                    // thread as an AggregateException.
                    context.Error = e;
                    throw;
                }
                finally
                {
                    // Runs on success and on failure alike; without it BeginMessageLoop would wait
                    // forever.
                    context.EndMessageLoop();
                }
            }, null);
            context.BeginMessageLoop();
            SynchronizationContext.SetSynchronizationContext(oldContext);
        }

        class ExclusiveSynchronizationContext : SynchronizationContext
        {
            bool done;
            readonly AutoResetEvent workItemsWaiting = new AutoResetEvent(false);
            readonly Queue<Tuple<SendOrPostCallback, object>> items = new Queue<Tuple<SendOrPostCallback, object>>();

            public Exception Error { get; set; }

            /// <summary>
            /// Only Post is supported; every callback runs on the thread that is blocked in
            /// BeginMessageLoop.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state)
            {
                throw new NotSupportedException("We cannot send to our same thread");
            }

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (items)
                {
                    items.Enqueue(Tuple.Create(d, state));
                }
                // Signals outside the lock to wake a loop that is waiting in WaitOne.
                workItemsWaiting.Set();
            }

            public void EndMessageLoop()
            {
                // The flag is set from a queued item rather than directly, so callbacks posted
                // before it still run first.
                Post(_ => done = true, null);
            }

            public void BeginMessageLoop()
            {
                while (!done)
                {
                    Tuple<SendOrPostCallback, object> task = null;
                    lock (items)
                    {
                        if (items.Count > 0)
                        {
                            task = items.Dequeue();
                        }
                    }
                    if (task != null)
                    {
                        task.Item1(task.Item2);
                        if (Error != null)
                        {
                            throw new AggregateException("AsyncHelpers.RunSync method threw an exception.", Error);
                        }
                    }
                    else
                    {
                        // A Set that arrives between the empty check and this wait keeps the event
                        // signalled, so no item is missed.
                        workItemsWaiting.WaitOne();
                    }
                }
            }

            /// <summary>
            /// Copies are this same object, so code that captures the context still posts into this
            /// queue.
            /// </summary>
            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
