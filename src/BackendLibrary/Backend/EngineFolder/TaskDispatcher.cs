/*
 * Routes background tasks to four workers, each with its own thread (Main, Cache, Images and
 * Instant), and starts, stops and pauses them together. A lazily created singleton holds the
 * workers; Stop discards it so the next Instance call builds new workers, since a Thread cannot be
 * started twice. Image-loading tasks, except LoadImagesOnLoadingScreenTask, go to the Images
 * worker. High-priority tasks go to the front of a queue, with sync and user-data style tasks kept
 * on Main and the rest sent to Instant. CurrentState tracks Started, Paused or Stopped, but only
 * some methods check it.
 */
using System.Collections.Generic;
using BackendLibrary.Backend.EngineFolder.Tasks;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.Backend.TasksFolder;
using System.Threading;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.EngineFolder
{
    public class TaskDispatcher
    {
        public enum State
        {
            Started,
            Stopped,
            Paused
        }

        private static TaskDispatcher _instance;

        private readonly Worker _mainBackgroundWorker;
        private readonly Worker _cacheBackgroundWorker;
        private readonly Worker _imagesBackgroundWorker;
        private readonly Worker _instantBackgroundWorker;

        /// <summary>
        /// Public and writable; Start, Stop, Pause, PauseInternetWorkers and
        /// CancelCurrentTaskOfMainWorker read it as a guard.
        /// </summary>
        public State CurrentState;

        /// <summary>
        /// Creates the instance on the first call, or again after Stop has cleared it.
        /// </summary>
        public static TaskDispatcher Instance()
        {
            if (_instance == null)
            {
                LpLogger.LOG_D("Creating task dispatcher");
                _instance = new TaskDispatcher();
            }

            return _instance;
        }

        private TaskDispatcher()
        {
            _mainBackgroundWorker = new Worker(Worker.LpTaskType.Main);
            _cacheBackgroundWorker = new Worker(Worker.LpTaskType.Cache);
            _imagesBackgroundWorker = new Worker(Worker.LpTaskType.Images);
            _instantBackgroundWorker = new Worker(Worker.LpTaskType.Instant);

            CurrentState = State.Stopped;
        }

        /// <summary>
        /// Returns false only when the calling thread has the name of one of this dispatcher's
        /// worker threads but a different managed id. That happens, for example, with a thread from
        /// a dispatcher discarded by Stop, because new workers reuse the same names. Any other
        /// thread, and any exception, gives true.
        /// </summary>
        public bool IsThreadAvailable()
        {
            try
            {
                var threadName = Thread.CurrentThread.Name;
                var threadId = Thread.CurrentThread.ManagedThreadId;

                if (threadName == _mainBackgroundWorker.Thread.Name)
                {
                    return threadId == _mainBackgroundWorker.Thread.ManagedThreadId;
                }

                if (threadName == _cacheBackgroundWorker.Thread.Name)
                {
                    return threadId == _cacheBackgroundWorker.Thread.ManagedThreadId;
                }

                if (threadName == _imagesBackgroundWorker.Thread.Name)
                {
                    return threadId == _imagesBackgroundWorker.Thread.ManagedThreadId;
                }

                if (threadName == _instantBackgroundWorker.Thread.Name)
                {
                    return threadId == _instantBackgroundWorker.Thread.ManagedThreadId;
                }
            }
            catch
            {
                // ignored
            }

            return true;
        }

        public void Start()
        {
            if (CurrentState == State.Started)
            {
                LpLogger.LOG_W($"TaskDispatcher is already working. Current state: {CurrentState}");
                return;
            }

            LpLogger.LOG_D("Starting workers");
            
            _mainBackgroundWorker.Start();
            _cacheBackgroundWorker.Start();
            _imagesBackgroundWorker.Start();
            _instantBackgroundWorker.Start();

            CurrentState = State.Started;
        }

        public void Stop()
        {
            if (CurrentState != State.Started)
            {
                LpLogger.LOG_W($"TaskDispatcher is not working. Current state: {CurrentState}");
                return;
            }

            LpLogger.LOG_D("Stopping workers");

            _mainBackgroundWorker.Stop();
            _cacheBackgroundWorker.Stop();
            _imagesBackgroundWorker.Stop();
            _instantBackgroundWorker.Stop();

            CurrentState = State.Stopped;
            // From here on, Instance returns a different dispatcher, so callers still holding this
            // one no longer reach the live workers.
            _instance = null;
        }

        public void AddTask(Task task)
        {
            // The loading-screen image task is excluded, so it is queued on the Main worker with
            // ordinary tasks.
            if (task is AbstractLoadImageTask && !(task is LoadImagesOnLoadingScreenTask))
            {
                _imagesBackgroundWorker.AddTask(task);
            }
            else
            {
                _mainBackgroundWorker.AddTask(task);
            }
        }

        public void AddWithDuplicateCheck(Task task)
        {
            if (task is AbstractLoadImageTask && !(task is LoadImagesOnLoadingScreenTask))
            {
                _imagesBackgroundWorker.AddWithDuplicateCheck(task);
            }
            else
            {
                _mainBackgroundWorker.AddWithDuplicateCheck(task);
            }
        }
        /// <summary>
        /// Cache tasks skip the type check and always go to the end of the Cache worker's queue.
        /// </summary>
        public void AddFastCacheTask(Task task)
        {
            _cacheBackgroundWorker.AddTask(task);
        }

        public void AddHighPriorityTask(Task task)
        {
            // SendLogsTask is dropped silently when submitted as high priority.
            if (task is SendLogsTask)
            {
                return;
            }

            if (task is AbstractLoadImageTask && !(task is LoadImagesOnLoadingScreenTask))
            {
                _imagesBackgroundWorker.AddBabushkaPriorityTask(task);
            }
            else if (task is SyncTask || task is SendUserDataTask || task is SyncGeofencesTask || task is SyncGiftCertificatesTask || task.IsNecessaryTask)
            {
                _mainBackgroundWorker.AddBabushkaPriorityTask(task);
            }
            else
            {
                _instantBackgroundWorker.AddBabushkaPriorityTask(task);
            }
        }

        /// <summary>
        /// Unlike AddHighPriorityTask, every non-image task here goes to Instant, sync tasks
        /// included; each group is inserted ahead of existing work, keeping its list order.
        /// </summary>
        public void AddHighPriorityListOfTasks(List<Task> tasks)
        {
            var images = new List<Task>();
            var other = new List<Task>();

            foreach (var task in tasks)
            {
                if (task is AbstractLoadImageTask && !(task is LoadImagesOnLoadingScreenTask))
                {
                    images.Add(task);
                }
                else
                {
                    other.Add(task);
                }
            }

            _instantBackgroundWorker.AddBabushkaWithFriendsPriorityTask(other);
            _imagesBackgroundWorker.AddBabushkaWithFriendsPriorityTask(images);
        }

        /// <summary>
        /// Tasks implementing IPaymentProcessingTask survive, because Worker.ClearTaskQueue keeps
        /// them.
        /// </summary>
        public void CancelTasks()
        {
            LpLogger.LOG_D("Canceling all tasks");

            _mainBackgroundWorker.ClearTaskQueue();
            _cacheBackgroundWorker.ClearTaskQueue();
            _imagesBackgroundWorker.ClearTaskQueue();
            _instantBackgroundWorker.ClearTaskQueue();
        }

        public void Pause()
        {
            if (CurrentState != State.Started)
            {
                LpLogger.LOG_W($"TaskDispatcher is not working. Current state: {CurrentState}");
                return;
            }

            LpLogger.LOG_D("Pausing workers");

            _mainBackgroundWorker.Pause();
            _cacheBackgroundWorker.Pause();
            _imagesBackgroundWorker.Pause();
            _instantBackgroundWorker.Pause();

            CurrentState = State.Paused;
        }

        /// <summary>
        /// Has no state check: it resumes all four workers and marks the dispatcher Started; each
        /// worker ignores the call once it is stopping.
        /// </summary>
        public void Resume()
        {
            LpLogger.LOG_D("Resuming workers");

            _mainBackgroundWorker.Resume();
            _cacheBackgroundWorker.Resume();
            _imagesBackgroundWorker.Resume();
            _instantBackgroundWorker.Resume();

            CurrentState = State.Started;
        }

        /// <summary>
        /// Only the Images worker is paused, and CurrentState stays Started.
        /// </summary>
        public void PauseInternetWorkers()
        {
            if (CurrentState != State.Started)
            {
                LpLogger.LOG_W($"TaskDispatcher is not working. Current state: {CurrentState}");
                return;
            }

            LpLogger.LOG_D("Pausing internet workers");

            _imagesBackgroundWorker.Pause();
        }

        public void CancelCurrentTaskOfMainWorker()
        {
            if (CurrentState != State.Started)
            {
                LpLogger.LOG_W($"TaskDispatcher is not working. Current state: {CurrentState}");
                return;
            }

            _mainBackgroundWorker.CancelCurrentTask();
        }

        public void ResumeInternetWorkers()
        {
            LpLogger.LOG_D("Resuming internet workers");

            _imagesBackgroundWorker.Resume();
        }
    }
}
