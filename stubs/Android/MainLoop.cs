// Stand-in for the Android main looper that Xamarin.Forms.Platform.Android posts to: one thread runs posted
// callbacks and timers, and is the SynchronizationContext, so awaits on it come back to it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class MainLoop : SynchronizationContext
    {
        sealed class Timer
        {
            public DateTime Due;
            public TimeSpan Interval;
            public Func<bool> Callback;
        }

        public static MainLoop Main { get; } = new MainLoop();

        readonly object gate = new object();
        readonly Queue<KeyValuePair<SendOrPostCallback, object>> posts = new Queue<KeyValuePair<SendOrPostCallback, object>>();
        readonly List<Timer> timers = new List<Timer>();
        DateTime lastWork = DateTime.UtcNow;

        MainLoop()
        {
        }

        /// <summary>The main thread, or null before Attach.</summary>
        public Thread Thread { get; private set; }

        public bool IsMainThread => Thread.CurrentThread == Thread;

        /// <summary>Makes the calling thread the main thread; posts and timers of an earlier main thread are dropped.</summary>
        public void Attach()
        {
            lock (gate)
            {
                Thread = Thread.CurrentThread;
                posts.Clear();
                timers.Clear();
            }
            SetSynchronizationContext(this);
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (gate)
            {
                posts.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
                Monitor.PulseAll(gate);
            }
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                }, null);
                done.Wait();
                if (error != null)
                    throw error;
            }
        }

        /// <summary>Calls back on the main thread every interval while it returns true.</summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            lock (gate)
            {
                timers.Add(new Timer { Due = DateTime.UtcNow + interval, Interval = interval, Callback = callback });
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>Runs the posted callbacks and the due timers, on the main thread; returns how many ran.</summary>
        public int RunPending()
        {
            int ran = 0;
            while (true)
            {
                KeyValuePair<SendOrPostCallback, object> post;
                lock (gate)
                {
                    if (posts.Count == 0)
                        break;
                    post = posts.Dequeue();
                }
                Invoke(() => post.Key(post.Value));
                ran++;
            }
            List<Timer> due;
            DateTime now = DateTime.UtcNow;
            lock (gate)
                due = timers.Where(t => t.Due <= now).ToList();
            foreach (Timer timer in due)
            {
                bool again = false;
                Invoke(() => again = timer.Callback());
                lock (gate)
                {
                    if (again)
                        timer.Due = DateTime.UtcNow + timer.Interval;
                    else
                        timers.Remove(timer);
                }
                ran++;
            }
            if (ran > 0)
                lastWork = DateTime.UtcNow;
            return ran;
        }

        // An exception thrown on the main thread would end the app on a phone; here it is printed and the loop goes on.
        static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Headless.Print("[exception on the main thread] " + e);
            }
        }

        /// <summary>Blocks until something is posted, a timer is due, or the time is up.</summary>
        public void WaitForWork(TimeSpan max)
        {
            lock (gate)
            {
                if (posts.Count > 0)
                    return;
                DateTime now = DateTime.UtcNow;
                TimeSpan wait = max;
                foreach (Timer timer in timers)
                {
                    TimeSpan left = timer.Due - now;
                    if (left < wait)
                        wait = left;
                }
                if (wait > TimeSpan.Zero)
                    Monitor.Wait(gate, wait);
            }
        }

        /// <summary>
        /// Runs posts and due timers until nothing is left to do: no posts, no due timers, and for the quiet time nothing
        /// ran and keepWaiting() stayed false. Timers not yet due are not waited for. Returns false if the timeout ended it.
        /// </summary>
        public bool RunUntilIdle(Func<bool> keepWaiting, TimeSpan timeout, TimeSpan quiet)
        {
            DateTime deadline = DateTime.UtcNow + timeout;
            lastWork = DateTime.UtcNow;
            while (true)
            {
                if (RunPending() > 0)
                    continue;
                DateTime now = DateTime.UtcNow;
                if (now >= deadline)
                    return false;
                bool waiting = keepWaiting != null && keepWaiting();
                if (waiting)
                    lastWork = now;
                else if (now - lastWork >= quiet)
                    return true;
                TimeSpan wait = waiting ? TimeSpan.FromMilliseconds(20) : quiet - (now - lastWork);
                WaitForWork(wait < deadline - now ? wait : deadline - now);
            }
        }

        /// <summary>Runs the loop for the given time, timers included.</summary>
        public void RunFor(TimeSpan time)
        {
            DateTime end = DateTime.UtcNow + time;
            while (true)
            {
                RunPending();
                TimeSpan left = end - DateTime.UtcNow;
                if (left <= TimeSpan.Zero)
                    return;
                WaitForWork(left);
            }
        }
    }
}
