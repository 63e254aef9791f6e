/*
 * Sends one custom analytics event after engine loading, with a key that depends on whether this
 * is the first launch in history. It does nothing when the engine instance or its analytics object
 * is null.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;

namespace TorriDor.EngineFolder.TasksFolder
{
    /// <summary>
    /// Sends the analytics event of a completed engine loading (first launch or a common one)
    /// </summary>
    public class SendAnalyticsTask : BackendLibrary.Backend.TasksFolder.Task
    {
        public SendAnalyticsTask() : base("SendAnalyticsTask", false)
        {
        }

        public override void ExecuteTask()
        {
            if (Engine.Instance == null || Engine.Instance.Analytics == null)
            {
                return;
            }
            var eventKey = Engine.IsFirstLaunchInHistory() ? "FIRST_LAUNCH_COMPLETED" : "LAUNCH_COMPLETED";
            // The successful starts count only goes to the debug log, not into the event.
            LpLogger.LOG_D("Sending analytics: " + eventKey + ", successful starts: " + ApplicationInfoCache.GetEngineSuccessfullyStartsCount());
            Engine.Instance.Analytics.CUSTOM_EVENT(eventKey);
        }
    }
}
