using System.Threading.Tasks;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.EngineFolder.Network
{
    /// <summary>
    /// POST of log records to the log server (sync &lt;log-server url&gt;, else the LP server): "{url}/log", encrypted.
    /// Answers the server's text, or "ERROR" when the records were not taken.
    /// </summary>
    public class LogServerRequester : AbstractSimpleServerRequester
    {
        public const string ERROR = "ERROR";

        public static async Task<string> SendPostRequest(string request)
        {
            // Uses the POST url of the server matching the stored server url when sync gave no log
            // server (null, empty or blank).
            var logServer = Engine.Instance?.Model?.LogServer;
            if (string.IsNullOrWhiteSpace(logServer))
            {
                logServer = Server.GetServerByUrl(Engine.Instance?.PersistenceFields?.ServerUrl).UrlPost;
            }
            // TrimEnd keeps a single slash before "log": "x/" and "x" both give "x/log".
            var response = await SendPostRequest(logServer.TrimEnd('/') + "/log", "log", request, nameof(LogServerRequester), 50000, 1, true, true);
            // A non-string answer, or one containing "ERROR" anywhere, counts as not sent.
            if (response is string text && !text.Contains(ERROR))
            {
                return text;
            }
            LpLogger.LOG_D("Logs were not sent: " + response);
            return ERROR;
        }
    }
}
