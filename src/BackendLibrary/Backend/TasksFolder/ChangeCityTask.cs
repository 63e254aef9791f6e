/*
 * Asks the server to change the city and stores the client identifiers it returns. The request is
 * sent and awaited synchronously. An empty request or empty reply throws, while a dispatcher
 * without a free thread makes the task quit quietly before the reply is read.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.CacheFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class ChangeCityTask : Task
    {
        public ChangeCityTask(bool isNecessaryTask) : base("ChangeCityTask", isNecessaryTask)
        {
        }

        public override void ExecuteTask()
        {
            var request = new ChangeCityRequest();
            var requestContent = request.GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestContent))
            {
                throw new LpEmptyRequestException();
            }

            var logLevel = IsNecessaryTask ? 3 : 1;
            var result = ServerRequester.SendPostRequest(requestContent, "change-city", logLevel).Result;

            if (!TaskDispatcher.Instance().IsThreadAvailable())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(result))
            {
                throw new LpNoResponseException();
            }

            var response = new ChangeCityResponse(result);
            // The model is changed only under Model.Lock, and the client id is persisted right
            // after it is set.
            lock (Model.Lock)
            {
                ApplyResponseToModel(response);
            }

            // Only tasks run outside the necessary sequence report back to the info screen; the
            // loading indicator is hidden in both cases.
            if (!IsNecessaryTask)
            {
                FailEventsHandler.OnChangeCityOnInfoScreen();
            }
            LpBackend.Instance.Frontend.HideLoadingIndicator();
        }

        private void ApplyResponseToModel(ChangeCityResponse response)
        {
            Engine.Instance.Model.PublicId = response.PublicId;
            Engine.Instance.Model.ClientId = response.ClientId;

            // Only the client id is persisted here; PublicId stays in the model.
            ModelCache.SaveClientId();
        }
    }
}
