/*
 * Sends a change-language request and waits for the reply, with the same steps as the city change.
 * An empty request or empty reply throws, and a dispatcher without a free thread ends the task
 * silently.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.TasksFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class ChangeLanguageTask : Task
    {
        public ChangeLanguageTask(bool isNecessaryTask) : base("ChangeLanguageTask", isNecessaryTask)
        {
        }

        public override void ExecuteTask()
        {
            var request = new ChangeLanguageRequest();
            var requestContent = request.GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestContent))
            {
                throw new LpEmptyRequestException();
            }

            var logLevel = IsNecessaryTask ? 3 : 1;
            var result = ServerRequester.SendPostRequest(requestContent, "change-language", logLevel).Result;

            // This check comes before the reply is inspected, so an empty reply is not reported
            // when the dispatcher has no free thread.
            if (!TaskDispatcher.Instance().IsThreadAvailable())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(result))
            {
                throw new LpNoResponseException();
            }

            var response = new ChangeLanguageResponse(result);

            // Only non-necessary runs notify the info screen, while the indicator is always
            // hidden.
            if (!IsNecessaryTask)
            {
                FailEventsHandler.OnChangeLanguageOnInfoScreen();
            }
            LpBackend.Instance.Frontend.HideLoadingIndicator();
        }
    }
}
