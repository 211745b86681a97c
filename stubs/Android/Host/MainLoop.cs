// Stand-in host machinery: the one main looper thread that runs the app's UI work (handlers, posts,
// RunOnUiThread, lifecycle calls) in order. Work that throws is logged and kept; the looper goes on.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Android.Host
{
    internal static class MainLoop
    {
        private sealed class Work
        {
            public long Due;
            public long Seq;
            public Action Run;
            public object Owner;
            public object Key;
        }

        private static readonly object sGate = new object();
        private static readonly List<Work> sQueue = new List<Work>();
        private static readonly Stopwatch sClock = Stopwatch.StartNew();
        private static readonly List<Exception> sErrors = new List<Exception>();
        private static Thread sThread;
        private static long sSeq;
        private static bool sBusy;

        internal static long Now
        {
            get { return sClock.ElapsedMilliseconds; }
        }

        internal static bool IsMainThread
        {
            get { return sThread != null && Thread.CurrentThread == sThread; }
        }

        internal static List<Exception> Errors
        {
            get
            {
                lock (sGate)
                {
                    return new List<Exception>(sErrors);
                }
            }
        }

        internal static void ClearErrors()
        {
            lock (sGate)
            {
                sErrors.Clear();
            }
        }

        private static void EnsureStarted()
        {
            lock (sGate)
            {
                if (sThread != null)
                {
                    return;
                }
                sThread = new Thread(Loop) { IsBackground = true, Name = "main" };
                sThread.Start();
            }
        }

        // Queues work to run on the main thread after delayMillis; owner and key let it be removed again.
        internal static void Post(Action run, long delayMillis, object owner, object key, bool atFront = false)
        {
            EnsureStarted();
            lock (sGate)
            {
                // The host's post-at-front puts work ahead of everything queued, but here it gets
                // Due = Now, so overdue work stays ahead of it. With one item due at 100 and Now
                // at 120, the front item (Due 120, negative Seq) runs second.
                Work work = new Work { Due = Now + Math.Max(0, delayMillis), Seq = atFront ? -(++sSeq) : ++sSeq, Run = run, Owner = owner, Key = key };
                int i = 0;
                while (i < sQueue.Count && (sQueue[i].Due < work.Due || (sQueue[i].Due == work.Due && sQueue[i].Seq < work.Seq)))
                {
                    i++;
                }
                sQueue.Insert(i, work);
                Monitor.PulseAll(sGate);
            }
        }

        // Removes queued work of an owner: all of it (key null) or the work with that key.
        internal static void Remove(object owner, Func<object, bool> keyMatches)
        {
            lock (sGate)
            {
                sQueue.RemoveAll(w => ReferenceEquals(w.Owner, owner) && (keyMatches == null || keyMatches(w.Key)));
                Monitor.PulseAll(sGate);
            }
        }

        internal static void Clear()
        {
            lock (sGate)
            {
                sQueue.Clear();
                Monitor.PulseAll(sGate);
            }
        }

        // Runs the work on the main thread and waits for it; exceptions reach the caller.
        internal static T Invoke<T>(Func<T> func)
        {
            if (IsMainThread)
            {
                return func();
            }
            T result = default(T);
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        result = func();
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, 0, null, null);
                done.Wait();
            }
            if (error != null)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(error).Throw();
            }
            return result;
        }

        // Waits until no due work is queued or running; work not yet due does not count.
        internal static bool WaitIdle(TimeSpan timeout)
        {
            if (IsMainThread)
            {
                throw new InvalidOperationException("WaitIdle cannot be called on the main thread.");
            }
            EnsureStarted();
            long end = Now + (long)timeout.TotalMilliseconds;
            lock (sGate)
            {
                while (sBusy || (sQueue.Count > 0 && sQueue[0].Due <= Now))
                {
                    long left = end - Now;
                    if (left <= 0)
                    {
                        return false;
                    }
                    Monitor.Wait(sGate, (int)Math.Min(left, 50));
                }
                return true;
            }
        }

        private static void Loop()
        {
            // As on the host's UI thread, awaits resume here and async void failures come back here.
            SynchronizationContext.SetSynchronizationContext(new MainContext());
            while (true)
            {
                Work work;
                lock (sGate)
                {
                    while (sQueue.Count == 0 || sQueue[0].Due > Now)
                    {
                        long wait = sQueue.Count == 0 ? Timeout.Infinite : Math.Max(1, sQueue[0].Due - Now);
                        Monitor.Wait(sGate, (int)Math.Min(wait, int.MaxValue));
                    }
                    work = sQueue[0];
                    sQueue.RemoveAt(0);
                    sBusy = true;
                }
                try
                {
                    work.Run();
                }
                catch (Exception e)
                {
                    // On the host an uncaught exception on the main thread ends the app, while
                    // this stub logs it, keeps it in sErrors and goes on to the next work.
                    Console.Error.WriteLine("Exception on the main thread: " + e);
                    lock (sGate)
                    {
                        sErrors.Add(e);
                    }
                }
                finally
                {
                    lock (sGate)
                    {
                        sBusy = false;
                        Monitor.PulseAll(sGate);
                    }
                }
            }
        }

        private sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state)
            {
                MainLoop.Post(() => d(state), 0, null, null);
            }

            public override void Send(SendOrPostCallback d, object state)
            {
                Invoke<object>(() =>
                {
                    d(state);
                    return null;
                });
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }
    }
}
