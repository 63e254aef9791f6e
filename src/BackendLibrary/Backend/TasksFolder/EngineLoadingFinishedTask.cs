/*
 * Last step of engine loading. It marks loading complete and notifies partner-info listeners, then
 * schedules the background high-priority image downloads and analytics sending.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using TorriDor.EngineFolder.TasksFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class EngineLoadingFinishedTask : Task
    {
        public EngineLoadingFinishedTask() : base("EngineLoadingFinishedTask", true)
        {
        }

        public override void ExecuteTask()
        {
            Engine.Instance.OnLoadingCompleted();
            LpBackend.Instance.OnPartnerInfoChanged();

            Engine.ScheduleDownloadMissingHighPriorityImagesInBackground();

            Engine.ScheduleTaskImmediately(new SendAnalyticsTask());

            //Fix for push, which can arrive before backend is loaded
            var pushMessages = BackendLibrary.CacheFolder.PushCache.LoadAll();
            // Cached push messages are replayed as arrival tasks once loading is done. Ones
            // flagged PreparingToSend are left out, and a null cache result schedules nothing.
            if (pushMessages != null)
            {
                foreach (var pushMessage in pushMessages)
                {
                    if (!pushMessage.PreparingToSend)
                    {
                        Engine.ScheduleTaskImmediately(new PushMessageArrivedTask(pushMessage));
                    }                   
                }
            }


        }
    }
}
