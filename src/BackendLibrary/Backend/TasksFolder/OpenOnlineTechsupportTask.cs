/*
 * Opens the online tech-support page at a personal URL that the server returns for a
 * client-account token. Any failure while building, sending or parsing the request falls back to
 * the built-in tech-support screen. Both paths hide the loading indicator first.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;

    public class OpenOnlineTechsupportTask : Task {
        public OpenOnlineTechsupportTask() : base("OpenOnlineTechsupportTask", false) {
        }

        public override void ExecuteTask() {
            try {
                // The token type 'client-account' is fixed here; OpenUrlWithTokenTask takes the
                // type as a parameter instead.
                var generator = new GetPersonalUrlTokenRequest("client-account");
                var data = generator.GenerateRequestAndCatchExceptions();

                if (string.IsNullOrWhiteSpace(data)) {
                    throw new LpEmptyRequestException();
                }
                var requestResult = ServerRequester.SendPostRequest(data, "get-personal-url-token", 1, null, false, true);
                var response = requestResult.Result;

                if (string.IsNullOrWhiteSpace(response)) {
                    throw new LpNoResponseException();
                }
                var getPersonalUrlTokenResponse = new GetPersonalUrlTokenResponse(response);
                ApplyResponse(getPersonalUrlTokenResponse);
            } catch {
                // The bare catch also receives the empty-request and no-response exceptions thrown
                // above, so those show the fallback screen instead of leaving the task.
                DefaultFailContinuationAction();
            }
        }

        private void ApplyResponse(GetPersonalUrlTokenResponse response) {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            // The server-supplied Url is opened as is, not in a full browser; the Token property
            // is not used here.
            LpBackend.Instance.Frontend.OpenUrl(response.Url, false, false);
        }

        public void DefaultFailContinuationAction() {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            LpBackend.Instance.Frontend.ShowTechsupportScreen();
        }
    }
}
