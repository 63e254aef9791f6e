/*
 * Fetches partner information from the server and installs it in the model, keeping the
 * info-screen image in step. After the POST, the task gives up silently if the dispatcher reports
 * its thread unavailable. Otherwise it parses and applies the reply under the model lock and
 * schedules an immediate model save. Applying deletes the old cached image when the image URL
 * changed, creates an image for a non-blank URL, queues a high-priority load and notifies the
 * backend. If external registration is set up and the user is not authorized, all tasks are
 * cancelled and the external registration screen is shown.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.UtilsFolder;

    public class GetPartnerInfoTask : Task {
        public GetPartnerInfoTask(bool isNecessaryTask = false) : base("GetPartnerInfoTask", isNecessaryTask) {
        }

        public override void ExecuteTask() {
            var generator = new GetPartnerInfoRequest();
            var data = generator.GenerateRequestAndCatchExceptions();

            if (string.IsNullOrWhiteSpace(data)) {
                throw new LpEmptyRequestException();
            }
            // Necessary tasks get 3 attempts, others get 1.
            var attempts = IsNecessaryTask ? 3 : 1;
            var requestResult = EngineFolder.Network.ServerRequester.SendPostRequest(data, "get-partner-info", attempts, null, false, true);
            var response = requestResult.Result;

            // Checked after the request returns, so even a successful reply is dropped without
            // touching the model when the thread is no longer available.
            if (!TaskDispatcher.Instance().IsThreadAvailable()) {
                return;
            }

            if (string.IsNullOrWhiteSpace(response)) {
                throw new LpNoResponseException();
            }
            var getPartnerInfoResponse = new GetPartnerInfoResponse(response);

            lock (ModelFolder.Model.Lock) {
                ApplyResponseToModel(getPartnerInfoResponse);
                Engine.ScheduleSaveModelImmediately();
            }
        }

        private void ApplyResponseToModel(GetPartnerInfoResponse response) {
            if (Engine.Instance.Model.PartnerInfo != null) {
                // Если изменилась ссылка на картинку на info-экране в PartnerInfo, то удаляется старая картинка.
                if (response.PartnerInfo?.ImageUrl != Engine.Instance.Model.PartnerInfo.ImageUrl) {
                    // For example, a change from a.png to b.png deletes the cached a.png image and
                    // clears the reference, so it is not reused for b.png.
                    ImagesCache.DeleteImage(Engine.Instance.Model.PartnerInfo.InfoScreenImage);
                    Engine.Instance.Model.PartnerInfo.InfoScreenImage = null;
                }
            }
            // A blank URL leaves InfoScreenImage null, which also skips the image load below; the
            // partner info version is passed together with the URL when the image is created.
            response.PartnerInfo.InfoScreenImage = !string.IsNullOrWhiteSpace(response.PartnerInfo.ImageUrl) ? LPImage.CreateInfoScreenImage(response.PartnerInfo.ImageUrl, response.PartnerInfo.Version) : null;
            Engine.Instance.Model.PartnerInfo = response.PartnerInfo;

            if (Engine.Instance.Model.PartnerInfo.InfoScreenImage != null) {
                Engine.ScheduleHighPriorityLoadLpImage(Engine.Instance.Model.PartnerInfo.InfoScreenImage);
            }
            // The backend is notified only after the model holds the new info and any image load
            // is queued.
            LpBackend.Instance.OnPartnerInfoChanged();

            if (response.PartnerInfo.ExternalIntegration != null && response.PartnerInfo.ExternalIntegration.ExternalRegistrationSettings != null &&
                !response.PartnerInfo.ExternalIntegration.ExternalRegistrationSettings.UserAuthorized) {
                // Отменяем все задачи.
                TaskDispatcher.Instance().CancelTasks();
                // Tasks are cancelled first, then the frontend switches to the external
                // registration screen.
                LpBackend.Instance.Frontend.ShowExternalRegistrationStartScreen();
            }
        }
    }
}
