/*
 * Fetches a payment token from the server and opens a given URL with the token appended.
 * ExecuteTask builds the request, blocks on the POST, and parses the reply. Then, under the model
 * lock, it encrypts the token, opens the URL and hides the loading indicator. An empty request or
 * an empty reply throws instead of opening anything.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.Exceptions;
    using BackendLibrary.Backend.Network.Requests;
    using BackendLibrary.Backend.Network.Responses;
    using BackendLibrary.Backend.Utils;
    using BackendLibrary.LogFolder;

    public class GetBest2PayTokenTask : Task {
        private readonly string _url;
        private bool _openInFullBrowser;

        public GetBest2PayTokenTask(string url, bool openInFullBrowser) : base("GetBest2PayTokenTask", false) {
            _url = url;
            _openInFullBrowser = openInFullBrowser;
        }

        public override void ExecuteTask() {
            var generator = new GetBest2PayTokenRequest();
            var data = generator.GenerateRequestAndCatchExceptions();

            if (string.IsNullOrWhiteSpace(data)) {
                throw new LpEmptyRequestException();
            }

            var requestResult = ServerRequester.SendPostRequest(data, "get-best2pay-token", 1, null, false, true);
            // Result blocks this task's thread until the POST finishes; a failure in the request
            // surfaces wrapped in an AggregateException.
            var response = requestResult.Result;

            if (string.IsNullOrWhiteSpace(response)) {
                throw new LpNoResponseException();
            }
            var getBest2TokenResponse = new GetBest2PayTokenResponse(response);

            lock (ModelFolder.Model.Lock) {
                ApplyResponseToModel(getBest2TokenResponse);
            }
        }

        private void ApplyResponseToModel(GetBest2PayTokenResponse response) {
            var b2pToken = Crypto.GetBest2PayEncryptedToken(response.Token);
            // The token is joined with '&token=', so _url is expected to carry a query string
            // already; for example 'pay?id=7' becomes 'pay?id=7&token=' followed by the encrypted
            // token.
            LpBackend.Instance.Frontend.OpenUrl(_url + "&token=" + b2pToken, _openInFullBrowser, false);
            LpBackend.Instance.Frontend.HideLoadingIndicator();
        }
    }
}
