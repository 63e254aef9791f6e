/*
 * Gets a personal token of a given type from the server and opens a URL with the token put into
 * it. The URL is a format string, and the token replaces its {0} placeholder. Any failure,
 * including a malformed format string, hides the loading indicator and shows the generic
 * function-unavailable message.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using System;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;
    using BackendLibrary.Utils.i18n;
    using TorriDor;

    public class OpenUrlWithTokenTask : Task {
        private bool _openInFullBrowser;
        /// <summary>
        /// _url is a composite format string; any literal braces in it must be doubled, or
        /// String.Format throws.
        /// </summary>
        private string _tokenType, _url;

        public OpenUrlWithTokenTask(string tokenType, string url, bool openInFullBrowser = false) : base("OpenUrlWithTokenTask", false) {
            _tokenType = tokenType;
            _url = url;
            _openInFullBrowser = openInFullBrowser;
        }

        public override void ExecuteTask() {
            try {
                var generator = new GetPersonalUrlTokenRequest(_tokenType);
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
                DefaultFailContinuationAction();
            }
        }

        private void ApplyResponse(GetPersonalUrlTokenResponse response) {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            // For example, 'account?token={0}' with the token abc123 becomes
            // 'account?token=abc123'.
            var url = String.Format(_url, response.Token);
            // Opened through LpBackend rather than the frontend directly, with true as the third
            // argument.
            LpBackend.Instance.OpenUrl(url, _openInFullBrowser, true);
        }

        /// <summary>
        /// Also reached when the format string is malformed, because ApplyResponse runs inside the
        /// try.
        /// </summary>
        public void DefaultFailContinuationAction() {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
        }
    }
}
