/*
 * Downloads the available languages, stores them in the model and settles the selected language,
 * then saves the model and runs the optional continuation. A saved choice is reused; otherwise the
 * user is asked to pick one, and cancelling exits the application.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Utils.i18n;

using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    public class DownloadAvailableLanguagesTask : Task
    {
        private readonly System.Action _continuationAction;

        public DownloadAvailableLanguagesTask(bool isNecessaryTask = true, System.Action continuationAction = null) : base("DownloadAvailableLanguagesTask", isNecessaryTask)
        {
            _continuationAction = continuationAction;
        }

        public override void ExecuteTask()
        {
            var request = new GetLanguagesRequest();
            var requestContent = request.GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestContent))
            {
                throw new LpEmptyRequestException();
            }

            var logLevel = IsNecessaryTask ? 3 : 1;
            var result = ServerRequester.SendPostRequest(requestContent, "get-languages", logLevel).Result;

            if (!TaskDispatcher.Instance().IsThreadAvailable())
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(result))
            {
                throw new LpNoResponseException();
            }

            var response = new GetLanguagesResponse(result);
            lock (Model.Lock)
            {
                ApplyResponseToModel(response);
            }
            // The save is scheduled outside the lock, after the model changes are complete.
            Engine.ScheduleSaveModelImmediately();

            _continuationAction?.Invoke();
        }

        private void ApplyResponseToModel(GetLanguagesResponse response)
        {
            // The downloaded list and prompt replace the model's previous ones.
            Engine.Instance.Model.Languages = response.Languages;
            Engine.Instance.Model.TextToAskLanguage = response.TextToAskLanguage;

            // Any non-zero saved id is restored and reported as selected without being matched
            // against the downloaded list. Zero means nothing was chosen yet.
            if (Engine.Instance.PersistenceFields.SelectedLanguageId != 0)
            {
                Engine.Instance.Model.SelectedLanguageId = Engine.Instance.PersistenceFields.SelectedLanguageId;
                LpBackend.Instance.OnSelectedOnSelectLanguageMessage(Engine.Instance.PersistenceFields.SelectedLanguageId);
                return;
            }

            // Unlike the city list, a single language still produces the selection message.
            MessagesConstructor.CreateSelectLanguageMessage(response.TextToAskLanguage, response.Languages, I18N.CONTINUE, "", () => LpBackend.Instance.Frontend.ExitApplication());
        }
    }
}
