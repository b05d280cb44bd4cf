// Stand-in for Mono.Android's Android.OS and Android.Runtime (Android cannot run here). Looper is
// the phone's main thread: a message queue that runs on the thread that drives the phone.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    public class Bundle
    {
    }

    public interface IBinder
    {
    }

    public class Binder : IBinder
    {
    }

    public class Handler
    {
    }

    public enum BuildVersionCodes { O = 26, OMr1 = 27, P = 28 }

    public static class Build
    {
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    /// <summary>
    /// The main thread's queue and the SynchronizationContext that await, BeginInvokeOnMainThread
    /// and timers use. It counts the async void operations that are outstanding.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        public static Looper MainLooper { get; private set; }

        readonly List<(long due, Action action)> queue = new List<(long, Action)>();
        int operations;

        public Thread Thread { get; } = Thread.CurrentThread;

        /// <summary>
        /// Exceptions that escaped a message: on a phone they would stop the app.
        /// </summary>
        public event Action<Exception> Crashed;

        /// <summary>
        /// Makes the calling thread the main thread.
        /// </summary>
        public static Looper PrepareMainLooper() => MainLooper = new Looper();

        public void Post(Action action, long delayMillis = 0)
        {
            long due = Environment.TickCount64 + delayMillis;
            lock (queue)
            {
                int i = queue.FindLastIndex(m => m.due <= due) + 1;
                queue.Insert(i, (due, action));
                Monitor.PulseAll(queue);
            }
        }

        public override void Post(SendOrPostCallback d, object state) => Post(() => d(state));

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>
        /// Runs messages until the app is idle: nothing due, no timer pending and no async operation
        /// outstanding, unless the app waits on the user. Gives up waiting on operations after timeoutMillis.
        /// </summary>
        public void RunUntilIdle(Func<bool> waitingOnUser, long timeoutMillis = 10000)
        {
            var old = Current;
            SetSynchronizationContext(this);
            long deadline = Environment.TickCount64 + timeoutMillis;
            try
            {
                while (true)
                {
                    Action next = null;
                    lock (queue)
                    {
                        long now = Environment.TickCount64;
                        if (queue.Count > 0 && queue[0].due <= now)
                        {
                            next = queue[0].action;
                            queue.RemoveAt(0);
                        }
                        else if (queue.Count > 0)
                            Monitor.Wait(queue, (int)(queue[0].due - now));
                        else if (operations > 0 && !waitingOnUser() && now < deadline)
                            Monitor.Wait(queue, 50);
                        else
                            return;
                    }
                    try { next?.Invoke(); }
                    catch (Exception e) { Crashed?.Invoke(e); }
                }
            }
            finally
            {
                SetSynchronizationContext(old);
            }
        }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// Renumbers library resource ids on a device; this app's ids are final already.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
