/*
 * Downloads the current UI texts from the server and makes them the active text source. The reply
 * is applied under the model lock. The texts are written to the texts cache, their version is
 * recorded in the model, and I18N switches to them. An immediate model save is scheduled so the
 * new version is persisted.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.TextsFolder;
    using BackendLibrary.Utils.i18n;

    public class GetI18NTask : Task {
        public GetI18NTask(bool isNecessaryTask = false) : base("GetI18NTask", isNecessaryTask) {
        }

        public override void ExecuteTask() {
            var generator = new GetI18NRequest();
            var data = generator.GenerateRequestAndCatchExceptions();

            if (string.IsNullOrWhiteSpace(data)) {
                throw new LpEmptyRequestException();
            }
            // Necessary tasks get 3 attempts, others get 1.
            var attempts = IsNecessaryTask ? 3 : 1;
            var requestResult = ServerRequester.SendPostRequest(data, "get-i18n", attempts, null, false, true);
            var response = requestResult.Result;

            if (string.IsNullOrWhiteSpace(response)) {
                throw new LpNoResponseException();
            }
            var getI18nResponse = new GetI18NResponse(response);

            lock (ModelFolder.Model.Lock) {
                ApplyResponseToModel(getI18nResponse);
                Engine.ScheduleSaveModelImmediately();
            }
        }

        private void ApplyResponseToModel(GetI18NResponse response) {
            var texts = response.ServerTexts;
            // LoadI18NTask later reads the texts back from this cache using the version stored on
            // the next line.
            TextsCache.SaveTexts(texts);
            Engine.Instance.Model.TextsVersion = texts.Version;
            I18N.SetTextSource(texts);
        }
    }
}
