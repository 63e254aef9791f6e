/*
 * Registers the client with the server and sets up the model from the reply. The task posts with
 * up to 3 attempts and returns silently if the dispatcher thread became unavailable. Otherwise it
 * applies the parsed reply under the model lock. A rejection goes to the fail-events handler, and
 * an empty client id or a zero public id fails the task. On acceptance it stores identity, clock
 * offset and install data, picks language and city, saves them, and schedules the next
 * first-launch step: language choice, city choice, or the remaining necessary tasks.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.Blackbox;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.ModelFolder;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.Backend.Exceptions;
    using TorriDor;
    using LpLogger = BackendLibrary.LogFolder.LpLogger;

    public class RegisterTask : Task {
        public RegisterTask() : base("RegisterTask", true) {
        }

        public override void ExecuteTask() {
            LpLogger.LOG_I("ExecuteRegisterTask()");

            var generator = new RegisterRequest();
            var data = generator.GenerateRequestAndCatchExceptions();

            if (string.IsNullOrWhiteSpace(data)) {
                throw new LpEmptyRequestException();
            }
            // The constructor passes true, so this gives 3 attempts.
            var attempts = IsNecessaryTask ? 3 : 1;
            var requestResult = EngineFolder.Network.ServerRequester.SendPostRequest(data, "register", attempts, null, false, true);
            var response     = requestResult.Result;

            // Checked after the request returns, so the reply is dropped when the thread is no
            // longer available.
            if (!TaskDispatcher.Instance().IsThreadAvailable()) {
                return;
            }

            if (string.IsNullOrWhiteSpace(response)) {
                throw new LpNoResponseException();
            }
            var registerResponse = new RegisterResponse(response);

            lock (ModelFolder.Model.Lock) {
                ApplyResponseToModel(this, registerResponse);
            }
        }

        /// <summary>
        /// Validation comes before any model field is written, so a rejected or invalid reply
        /// leaves the model unchanged.
        /// </summary>
        private static void ApplyResponseToModel(RegisterTask instance, RegisterResponse response) {
            if (!response.Accepted) {
                LpLogger.LOG_W("Server rejected registration.");
                FailEventsHandler.OnRegistrationRejected(response.RejectedReason);
                return;
            }

            if (string.IsNullOrEmpty(response.ClientId)) {
                throw new LpNecessaryTaskFailedException("Client id from register response is null");
            }

            if (response.PublicId == 0) {
                throw new LpNecessaryTaskFailedException("Public id from register response is 0");
            }
            // Offset in milliseconds, positive when the client clock is ahead: a client time of
            // 10500 and a server time of 10000 give 500. It is measured after the reply arrives,
            // so it also includes the request's travel time.
            Engine.Instance.Model.TimeDiffClientServer = LpDateTime.DateTimeTotalMillis(LpDateTime.Now) - response.CurrentServerTimestamp;
            Engine.Instance.Model.ClientId = response.ClientId;
            Engine.Instance.Model.PublicId = response.PublicId;
            Engine.Instance.Model.IsFirstLaunchFromServer = response.FirstInstall;
            Engine.Instance.Model.FirstInstallTimestamp = response.FirstInstallTimestamp;

            if (Engine.Instance.Model.IsFirstLaunchFromServer) {
                // The analytics event is sent only when the server reports a first install.
                Engine.Instance.Analytics.CUSTOM_EVENT("REGISTRATION_COMPLETED");
            }
            LpLogger.IdentifyCrashAnalytics(Engine.Instance.Model.PublicId.ToString());

            Engine.Instance.Model.MultiLanguage = response.MultiLanguage;
            // A stored value of 0 means no language was chosen yet, so the server's language goes
            // into both the model and the persisted fields; otherwise the earlier saved choice
            // overrides the server's value.
            if (Engine.Instance.PersistenceFields.SelectedLanguageId == 0) {
                Engine.Instance.Model.SelectedLanguageId = response.SelectedLanguageId;
                Engine.Instance.PersistenceFields.SelectedLanguageId = response.SelectedLanguageId;
            } else {
                Engine.Instance.Model.SelectedLanguageId = Engine.Instance.PersistenceFields.SelectedLanguageId;
            }

            Engine.Instance.Model.MultiCity = response.MultiCity;
            // Same rule for the city: 0 takes the server's value, and any other value keeps the
            // saved choice.
            if (Engine.Instance.PersistenceFields.SelectedCityId == 0) {
                Engine.Instance.Model.SelectedCityId = response.SelectedCityId;
                Engine.Instance.PersistenceFields.SelectedCityId = response.SelectedCityId;
            } else {
                Engine.Instance.Model.SelectedCityId = Engine.Instance.PersistenceFields.SelectedCityId;
            }

            // Client id and persistence fields are saved before the next step is scheduled.
            ModelCache.SaveClientId();
            PersistenceCache.SavePersistenceFields();

            // Only one branch runs: asking for the language comes before asking for the city, and
            // the usual first-launch tasks are scheduled only when neither needs asking.
            if (Engine.Instance.Model.ShouldAskLanguage()) {
                Engine.ScheduleDownloadAvailableLanguagesTaskFirstLaunch();
            } else if (Engine.Instance.Model.ShouldAskCity()) {
                Engine.ScheduleDownloadAvailableCitiesTaskFirstLaunch();
            } else {
                Engine.ScheduleFirstLaunchNecessaryTasks();
            }

        }
    }
}
