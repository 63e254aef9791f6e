// Stand-in for Android's main looper: one UI thread that runs what is posted to it, in order, delayed items when due.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Device
{
    /// <summary>
    /// Runs posted actions one at a time on one background thread, earliest due first and in
    /// posting order among ties; Invoke blocks until its function has run, and WaitIdle waits until
    /// the queue and the processor go quiet.
    /// </summary>
    public sealed class UiQueue : IDisposable
    {
        sealed class Item { public long Due, Seq; public Action Action; }
        readonly List<Item> items = new List<Item>();
        readonly Thread thread;
        readonly Stopwatch clock = Stopwatch.StartNew();
        long seq, lastBusy;
        bool running, stopped;
        public Action<Exception> OnError = e => Console.Error.WriteLine(e);

        public UiQueue()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsUiThread => Thread.CurrentThread == thread;
        long Now => clock.ElapsedMilliseconds;

        public void Post(Action action, long delayMillis)
        {
            if (action == null) return;
            lock (items)
            {
                items.Add(new Item { Due = Now + Math.Max(0, delayMillis), Seq = seq++, Action = action });
                lastBusy = Now;
                Monitor.PulseAll(items);
            }
        }

        public void Remove(Action action) { lock (items) items.RemoveAll(i => i.Action == action); }

        // run on the UI thread now if called there, else queue it
        public void Run(Action action) { if (IsUiThread) action(); else Post(action, 0); }

        // runs the function on the UI thread and waits for its result
        public T Invoke<T>(Func<T> f)
        {
            if (IsUiThread) return f();
            T result = default; Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } }, 0);
                done.Wait();
            }
            if (error != null) throw new InvalidOperationException(error.Message, error);
            return result;
        }
        public void Invoke(Action a) => Invoke<object>(() => { a(); return null; });

        void Loop()
        {
            while (true)
            {
                Item next = null;
                lock (items)
                {
                    while (next == null)
                    {
                        if (stopped) return;
                        long now = Now, wait = Timeout.Infinite;
                        foreach (var i in items)
                        {
                            if (i.Due <= now) { if (next == null || i.Due < next.Due || (i.Due == next.Due && i.Seq < next.Seq)) next = i; }
                            else wait = wait < 0 ? i.Due - now : Math.Min(wait, i.Due - now);
                        }
                        if (next == null) Monitor.Wait(items, (int)Math.Min(wait, int.MaxValue));
                    }
                    items.Remove(next);
                    running = true;
                }
                // A throwing action goes to OnError and the loop goes on, whereas Android ends the
                // app on an exception left uncaught on the main thread.
                try { next.Action(); }
                catch (Exception e) { OnError(e); }
                finally { lock (items) { running = false; lastBusy = Now; Monitor.PulseAll(items); } }
            }
        }

        // waits until nothing has run on the UI thread for quietMillis, while the process used little processor time
        // (background work, e.g. the app's requests, keeps it busy), at most maxMillis
        public void WaitIdle(int quietMillis, int maxMillis)
        {
            long end = Now + maxMillis, mark = Now;
            double markCpu = Cpu();
            while (Now < end)
            {
                Thread.Sleep(20);
                bool quiet;
                lock (items) quiet = !running && !items.Exists(i => i.Due <= Now) && Now - lastBusy >= quietMillis;
                if (quiet && Now - mark < quietMillis) continue;
                if (quiet && Cpu() - markCpu < 0.25 * (Now - mark)) return;
                mark = Now; markCpu = Cpu();
            }
        }
        static double Cpu() { using (var p = Process.GetCurrentProcess()) return p.TotalProcessorTime.TotalMilliseconds; }

        public void Dispose() { lock (items) { stopped = true; Monitor.PulseAll(items); } }
    }
}
