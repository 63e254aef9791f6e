using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;
using TorriDor.ModelFolder.Internal;

namespace TorriDor.EngineFolder.TasksFolder
{
    /// <summary>
    /// A push came: the client's data changed on the server, so a sync is made.
    /// While the engine is not loaded the push stays in PushCache and is taken again at the end of the loading.
    /// </summary>
    public class PushMessageArrivedTask : BackendLibrary.Backend.TasksFolder.Task
    {
        private readonly LpPushMessage _pushMessage;

        /// <summary>
        /// With a null push the name ends with an empty hash.
        /// </summary>
        public PushMessageArrivedTask(LpPushMessage pushMessage) : base("PushMessageArrivedTask " + pushMessage?.Hash, false)
        {
            _pushMessage = pushMessage;
        }

        public override void ExecuteTask()
        {
            // Blocks until done; DoActions finishes synchronously anyway.
            DoActions().Wait();
        }

        public System.Threading.Tasks.Task DoActions()
        {
            if (_pushMessage == null)
            {
                return System.Threading.Tasks.Task.CompletedTask;
            }
            // Returning without deleting keeps the push in PushCache for later.
            if (!Engine.IsRunning() || Engine.IsInitialLoading())
            {
                LpLogger.LOG_I("Push message is kept until the engine is loaded: " + _pushMessage.Message);
                return System.Threading.Tasks.Task.CompletedTask;
            }

            LpLogger.LOG_I("Push message arrived: " + _pushMessage.Message);
            // The push leaves PushCache only after it is flagged and the sync is scheduled.
            _pushMessage.PreparingToSend = true;
            Engine.ScheduleSyncImmediately();
            PushCache.DeleteMessage(_pushMessage);
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
