/*
 * Runs queued tasks one at a time on a dedicated thread, with pause, resume and stop signalled
 * through monitors. Producers add to a list under QueueMutex, which is static and shared by all
 * workers: each PulseAll wakes the waiting threads of every worker, and each rechecks only its own
 * queue. The consumer loop waits on this worker's PauseMutex while paused, then waits for a task
 * and takes the head. It runs the task outside the lock, so producers are not blocked during
 * execution. Stop works through a flag plus a WorkerDestroyTask.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.EngineFolder
{
    public class Worker
    {
        public enum LpTaskType 
        {
            Main,
            Cache,
            Images,
            Instant
        };

        public static object QueueMutex = new object();

        private volatile bool _isPaused;
        private const int TIMEOUT = 60000; // ms

        public Thread Thread;

        private readonly string _name;
        private readonly LpTaskType _type;

        private readonly List<Task> _tasks = new List<Task>();

        /// <summary>
        /// Starts true, so the Add methods ignore tasks until Start is called.
        /// </summary>
        private volatile bool _isStopping = true;

        private Thread _currentTask; 

        public readonly object PauseMutex = new object();

        public Worker(LpTaskType type)
        {
            _type = type;
            _name = type.ToString();

            // The thread name equals the type name, which TaskDispatcher.IsThreadAvailable
            // compares against.
            Thread = new Thread(Consume) {Name = _name};
        }

        public void Start()
        {
            LpLogger.LOG_D($"Start thread: {_name} ({Thread.ManagedThreadId}) ");

            _isStopping = false;
            _isPaused = false;
            try
            {
                Thread.Start();
            }
            catch (ThreadAbortException e)
            {
                LpLogger.LOG_E(_name + " - ThreadAbortException", e);
            }
        }

        public void Stop()
        {
            LpLogger.LOG_D($"Stop thread: {_name} ({Thread.ManagedThreadId}) ");

            // The destroy task is queued before _isStopping is set, because AddTask rejects tasks
            // once the flag is true. Pulsing PauseMutex releases a paused consumer so it can see
            // the flag and exit.
            ClearTaskQueue();
            AddTask(new WorkerDestroyTask());
            _isStopping = true;
            lock (PauseMutex)
            {
                Monitor.PulseAll(PauseMutex);
            }
        }

        public void Pause()
        {
            LpLogger.LOG_D($"Pause thread: {_name} ({Thread.ManagedThreadId}) ");

            lock (PauseMutex)
            {
                _isPaused = true;
            }
        }

        public void Resume()
        {
            if (_isStopping)
            {
                return;
            }
            LpLogger.LOG_D($"Resume thread: {_name} ({Thread.ManagedThreadId}) ");

            lock (PauseMutex)
            {
                _isPaused = false;
                Monitor.PulseAll(PauseMutex);
            }
        }

        private void Consume()
        {
            while (true)
            {
                lock (PauseMutex)
                {
                    // Both flags are rechecked after every wake-up; Stop also pulses this monitor,
                    // so a paused worker can end.
                    while (_isPaused && !_isStopping)
                    {
                        Monitor.Wait(PauseMutex);
                    }
                }

                if (_isStopping)
                {
                    return;
                }

                Task task;

                lock (QueueMutex)
                {
                    while (_tasks.Count == 0 && !_isStopping)
                    {
                        Monitor.Wait(QueueMutex);
                    }

                    // Once stopping, tasks still queued, including payment tasks kept by
                    // ClearTaskQueue, are not run by this thread.
                    if (_isStopping)
                    {
                        break;
                    }

                    task = _tasks[0];
                    _tasks.RemoveAt(0);

                    // A WorkerDestroyTask ends the thread without being executed.
                    if (task is WorkerDestroyTask)
                    {
                        break;
                    }
                }
                 
                if (_isStopping)
                {
                    return;
                }

                DoTaskAndCatchAllExceptions(task);
            }
        }

        public void AddTask(Task task)
        {
            if (_isStopping)
            {
                return;
            }

            lock (QueueMutex)
            {
                // A new SyncTask is dropped when the queue holds at least two tasks and the last
                // one is a SyncTask. So [A, Sync] rejects it, but a lone [Sync] accepts a second
                // one.
                if (task is SyncTask && _tasks.Count > 1 && _tasks[_tasks.Count-1] is SyncTask)
                {
                    return;
                }
                
                _tasks.Add(task);
                Monitor.PulseAll(QueueMutex);
            }
        }

        public void AddWithDuplicateCheck(Task task)
        {
            if (_isStopping)
            {
                return;
            }

            lock (QueueMutex)
            {
                // Only DownloadImageFromInetTask is deduplicated, using the task's equality; other
                // tasks are always appended. The queue is pulsed even when nothing was added.
                if (!shouldRemoveTaskDuplicatesFromQueue(task) || !_tasks.Contains(task))
                {
                    _tasks.Add(task);
                }

                Monitor.PulseAll(QueueMutex);
            }
        }

        public void AddBabushkaPriorityTask(Task task)
        {
            if (_isStopping)
            {
                return;
            }

            lock (QueueMutex)
            {
                // An equal queued download is moved to the front rather than kept twice. Each call
                // inserts at index 0, so the latest priority task runs first.
                if (shouldRemoveTaskDuplicatesFromQueue(task))
                {
                    _tasks.Remove(task);
                }
                _tasks.Insert(0, task);
                Monitor.PulseAll(QueueMutex);
            }
        }

        public void AddBabushkaWithFriendsPriorityTask(List<Task> tasks)
        {
            if (_isStopping)
            {
                return;
            }

            lock (QueueMutex)
            {
                foreach (var task in tasks)
                {
                    if (shouldRemoveTaskDuplicatesFromQueue(task))
                    {
                        _tasks.Remove(task);
                    }
                }

                // Only the first matching duplicate of each task is removed, and the batch keeps
                // its own order ahead of existing tasks.
                _tasks.InsertRange(0, tasks);
                Monitor.PulseAll(QueueMutex);
            }
        }

        private bool shouldRemoveTaskDuplicatesFromQueue(Task task)
        {
            return task is DownloadImageFromInetTask;
        }

        public void ClearTaskQueue()
        {
            lock (QueueMutex)
            {
                _tasks.RemoveAll(obj => !(obj is IPaymentProcessingTask));
                Monitor.PulseAll(QueueMutex);
            }
        }
        /// <summary>
        /// An exception escaping DoTaskAndCatchExceptions while the worker is stopping is swallowed
        /// without logging. Otherwise, ThreadAbortException and MethodAccessException are logged as
        /// warnings, and any other exception is logged as an error and reported to
        /// FailEventsHandler, so the consumer loop keeps running.
        /// </summary>
        public void DoTaskAndCatchAllExceptions(Task task)
        {
            try
            {
                try
                {
                    task.DoTaskAndCatchExceptions();
                }
                catch (Exception)
                {
                    if (_isStopping)
                    {
                        return;
                    }
                    throw;
                }
            }
            catch (ThreadAbortException)
            {
                LpLogger.LOG_W($"ThreadAbortException. Task: {task}");
            }
            catch (MethodAccessException)
            {
                LpLogger.LOG_W($"MethodAccessException. Task: {task}");
            }
            catch (Exception e)
            { 
                LpLogger.LOG_E("Task failed", e, task.ToString());
                FailEventsHandler.OnNecessaryTaskFailed(task, e.ToString());
            }
        }

        public void CancelCurrentTask()
        {
            try
            {
                _currentTask?.Abort();
            }
            catch (Exception)
            {
                //ignoring
            }
        }
    }
}
