/*
 * These tests cover the task workers and TaskDispatcher: which thread runs a task, in what order
 * queued tasks run, and what a failing task does to the engine, the cached model and the message
 * center. Probe writes "name@thread" to a shared log and can signal that it started, wait on a
 * gate, or throw. A test holds a worker busy with a gated probe, queues more probes, opens the
 * gate and compares the log. WaitFor polls the log because the workers run on their own threads.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.CacheFolder;
using Xunit;
using Task = BackendLibrary.Backend.TasksFolder.Task;

namespace LorsaTra.Tests
{
    /// <summary>The task dispatcher: which worker runs a task, in what order, and what a failing task leads to.</summary>
    public class DispatcherTests : AppTest
    {
        /// <summary>Test helper: a task that writes its name and worker thread, may wait for a gate, may fail.</summary>
        class Probe : Task
        {
            /// <summary>
            /// The log is shared with the test thread and with the workers' threads, so every write
            /// takes a lock on it.
            /// </summary>
            readonly List<string> _log;
            readonly ManualResetEventSlim _gate, _started;
            readonly Exception _failure;

            public Probe(string name, List<string> log, bool necessary = false, ManualResetEventSlim gate = null,
                         ManualResetEventSlim started = null, Exception failure = null) : base(name, necessary)
            {
                _log = log; _gate = gate; _started = started; _failure = failure;
            }

            public override void ExecuteTask()
            {
                // started is set before the gate is awaited, so the test knows the worker is
                // occupied before it queues more tasks. The wait gives up after 5 seconds.
                _started?.Set();
                _gate?.Wait(5000);
                lock (_log) _log.Add(this + "@" + Thread.CurrentThread.Name);
                if (_failure != null) throw _failure;
            }
        }

        /// <summary>
        /// This polls every 10 ms until the log holds count entries. After 5 seconds it returns
        /// anyway and leaves the following assertion to fail.
        /// </summary>
        static void WaitFor(List<string> log, int count)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 5000) { lock (log) if (log.Count >= count) return; Thread.Sleep(10); }
        }

        /// <summary>
        /// While busy runs, a and b are queued in order. The high-priority task goes ahead of both,
        /// but it does not interrupt the task already running.
        /// </summary>
        [Fact]
        public void WorkerRunsInOrderButAHighPriorityTaskFirst()
        {
            TestApp.Reset();
            var log = new List<string>();
            var gate = new ManualResetEventSlim();
            var started = new ManualResetEventSlim();
            var worker = new Worker(Worker.LpTaskType.Main);
            worker.Start();
            try
            {
                worker.AddTask(new Probe("busy", log, gate: gate, started: started));
                Assert.True(started.Wait(5000));
                worker.AddTask(new Probe("a", log));
                worker.AddTask(new Probe("b", log));
                worker.AddBabushkaPriorityTask(new Probe("urgent", log));
                gate.Set();
                WaitFor(log, 4);
                Assert.Equal(new[] { "busy@Main", "urgent@Main", "a@Main", "b@Main" }, log);
            }
            finally { worker.Stop(); }
        }

        /// <summary>
        /// The optional high-priority task runs at once on the Instant thread while Main is
        /// blocked. The necessary one waits on Main but goes ahead of the ordinary task.
        /// WaitFor(log, 1) makes sure the optional task has logged before the gate opens.
        /// </summary>
        [Fact]
        public void NecessaryHighPriorityTaskWaitsOnTheMainWorkerAnOptionalOneRunsAtOnce()
        {
            TestApp.Reset();
            var log = new List<string>();
            var gate = new ManualResetEventSlim();
            var started = new ManualResetEventSlim();
            var dispatcher = TaskDispatcher.Instance();
            dispatcher.Start();
            try
            {
                dispatcher.AddTask(new Probe("busy", log, gate: gate, started: started));
                Assert.True(started.Wait(5000));
                dispatcher.AddTask(new Probe("ordinary", log));
                dispatcher.AddHighPriorityTask(new Probe("necessary", log, necessary: true));
                dispatcher.AddHighPriorityTask(new Probe("optional", log));
                WaitFor(log, 1);
                gate.Set();
                WaitFor(log, 4);
                Assert.Equal(new[] { "optional@Instant", "busy@Main", "necessary@Main", "ordinary@Main" }, log);
            }
            finally { dispatcher.Stop(); }
        }

        [Fact]
        public void WorkerStoppedWhilePausedEnds()
        {
            TestApp.Reset();
            var log = new List<string>();
            // Stop must end the thread even while the worker is paused, and Join checks that
            // within 5 seconds.
            var worker = new Worker(Worker.LpTaskType.Images);
            worker.Start();
            worker.Pause();
            worker.AddTask(new Probe("last", log)); // run, then the worker waits on its pause
            WaitFor(log, 1);
            Thread.Sleep(100);
            worker.Stop();
            Assert.True(worker.Thread.Join(5000));
        }

        // runs the task the way a started worker does (a stopping worker ignores failures)
        static List<string> RunFailing(string name, bool necessary, Exception failure)
        {
            TestApp.Reset();
            // The model is saved first, so the tests can tell whether a failure wipes it. Started
            // state and a normal connection are set so the failure is handled as it would be on a
            // running engine.
            ModelCache.SaveModel();
            Engine._state = Engine.EngineState.Started;
            Engine.NetworkState = NetworkState.NormalConnection;
            var log = new List<string>();
            var worker = new Worker(Worker.LpTaskType.Main);
            worker.Start();
            try { worker.DoTaskAndCatchAllExceptions(new Probe(name, log, necessary, failure: failure)); }
            finally { worker.Stop(); }
            return log;
        }

        [Fact]
        public void FailingNecessaryTaskStopsTheEngineWipesTheModelAndTellsTheUser()
        {
            // A failing necessary task stops the engine, leaves no cached model to load and posts
            // exactly one message.
            RunFailing("register", true, new InvalidOperationException("broken"));
            Assert.False(Engine.IsRunning());
            Assert.False(ModelCache.LoadModel());
            Assert.Single(Engine.Instance.MessageCenter.Messages);
        }

        [Fact]
        public void FailingOptionalTaskIsOnlyLogged()
        {
            // The single log entry shows that the optional task ran. Its failure leaves the engine
            // running, the model cached and no messages.
            Assert.Single(RunFailing("images", false, new InvalidOperationException("broken")));
            Assert.True(Engine.IsRunning());
            Assert.True(ModelCache.LoadModel());
            Assert.Empty(Engine.Instance.MessageCenter.Messages);
        }

        [Fact]
        public void NecessaryTaskWithoutInternetReportsTheNetworkNotAFailure()
        {
            // The no-internet exception arrives wrapped in an AggregateException and still sets
            // the network state to NoInternetConnection, with one message posted.
            RunFailing("sync", true, new AggregateException(new LpNoInternetException()));
            Assert.Equal(NetworkState.NoInternetConnection, Engine.NetworkState);
            Assert.True(ModelCache.LoadModel()); // the cached model is kept
            Assert.Single(Engine.Instance.MessageCenter.Messages);
        }
    }
}
