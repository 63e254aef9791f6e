/*
 * Sends HTTP requests through one shared HttpClient. Every outcome comes back as a returned object
 * rather than a thrown exception: answer text or bytes on success, an HttpStatusCode for a
 * non-success status, a WebException for a transport failure or timeout, or an
 * LpNetworkTurnedOffException when no network is on. SendPostRequest retries only after 5xx
 * statuses and exceptions; the GET methods make a single attempt. Timeouts come from a per-call
 * CancellationTokenSource, because the client's own timeout is infinite. Helpers check image
 * signatures, spot HTML pages in POST answers and decrypt the answers of encrypted posts.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;
using RestSharp;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    /// HTTP transport of the servers (LP, digital ordering, payment processing, external integration).
    /// Results: the answer text (POST) or bytes (GET); a WebException or an Lp exception; the HttpStatusCode of a failed answer.
    /// An encrypted POST carries Crypto.LpEncryptString(body); its answer is decrypted when it is in that form (else taken as is).
    /// </summary>
    public abstract class AbstractSimpleServerRequester
    {
        /// <summary>
        /// Shared by every request of every subclass; gzip and deflate bodies are decompressed
        /// before they are read.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient(new HttpClientHandler
        {
            AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
        })
        {
            // Disabled so that the timeoutMs of each call, applied through its cancellation token,
            // is the only limit.
            Timeout = Timeout.InfiniteTimeSpan
        };

        public static async Task<object> SendPostRequest(string url, string type, string request, string tag, int timeoutMs, int repeatCount, bool useEncryption, bool fromBackground)
        {
            // Background callers skip the network check; it runs once, before any attempt.
            if (!fromBackground && !AnyNetworkEnabled())
            {
                return new LpNetworkTurnedOffException("No networks for " + type);
            }

            object result = null;
            // A repeatCount of 0 or less still makes one attempt. Example: repeatCount 3 with two
            // 503 answers and then a thrown exception returns the WebException from the third
            // attempt.
            for (int attempt = 0; attempt < Math.Max(1, repeatCount); attempt++)
            {
                try
                {
                    var body = useEncryption ? Crypto.LpEncryptString(request) : request;
                    // Encrypted bodies go as plain text; otherwise a body whose first non-blank
                    // character is "{" goes as JSON and anything else as XML.
                    var mediaType = useEncryption ? "text/plain" : request.TrimStart().StartsWith("{") ? "application/json" : "text/xml";
                    using (var cancellation = new CancellationTokenSource(timeoutMs))
                    using (var content = new StringContent(body, Encoding.UTF8, mediaType))
                    using (var response = await Client.PostAsync(url, content, cancellation.Token).ConfigureAwait(false))
                    {
                        if (!response.IsSuccessStatusCode)
                        {
                            LpLogger.LOG_W(tag + ": " + type + " answered " + (int)response.StatusCode);
                            result = response.StatusCode;
                            // Statuses under 500 are returned at once without a retry; a 5xx
                            // status is kept as the result and the loop moves to the next attempt.
                            if ((int)response.StatusCode < 500)
                            {
                                return result;
                            }
                            continue;
                        }
                        // The body is decoded as UTF-8 whatever charset the answer declares.
                        var text = Encoding.UTF8.GetString(await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false));
                        return useEncryption ? DecryptIfEncrypted(text) : text;
                    }
                }
                catch (Exception e)
                {
                    // The converted exception replaces any earlier status, so the result returned
                    // after the loop always comes from the last attempt.
                    result = ToWebException(e, type);
                    LpLogger.LOG_W(tag + ": " + type + " failed, attempt " + attempt, e);
                }
            }
            return result;
        }

        public static async Task<object> SendGetRequest(string serverUrl, string type, string request, string tag, int timeoutMs)
        {
            if (!AnyNetworkEnabled())
            {
                return new LpNetworkTurnedOffException("No networks for " + type);
            }
            try
            {
                using (var cancellation = new CancellationTokenSource(timeoutMs))
                using (var response = await Client.GetAsync(serverUrl + request, cancellation.Token).ConfigureAwait(false))
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        LpLogger.LOG_W(tag + ": GET " + type + " answered " + (int)response.StatusCode);
                        // No retry here: a non-success status is returned at once.
                        return response.StatusCode;
                    }
                    return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                // Expiry of timeoutMs arrives here as an exception and is turned into a timeout
                // WebException.
                return ToWebException(e, type);
            }
        }

        /// <summary>GET of a page of another site: its bytes, null when it can't be read</summary>
        public static async Task<object> SendGetForOtherSite(string url, string tag, int timeoutMs)
        {
            try
            {
                using (var cancellation = new CancellationTokenSource(timeoutMs))
                using (var response = await Client.GetAsync(url, cancellation.Token).ConfigureAwait(false))
                {
                    // The status code isn't checked, so whatever body arrives is returned; null
                    // comes only from an exception, the timeout included.
                    return await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W(tag + ": can't read " + url, e);
                return null;
            }
        }

        /// <summary>
        /// Awaits RestSharp's ExecuteAsync and returns its response unchanged.
        /// </summary>
        public static async Task<IRestResponse> LpExecuteTaskAsyncMethod(RestClient client, RestRequest request)
        {
            return await client.ExecuteAsync(request).ConfigureAwait(false);
        }

        /// <summary>PNG, JPEG, GIF or WebP</summary>
        public static bool ImageBytesCorrect(byte[] bytes)
        {
            // At least twelve bytes are needed because the last check reads bytes 8 to 11.
            if (bytes == null || bytes.Length < 12)
            {
                return false;
            }
            // Four signatures are tested against the leading bytes, and a match of any one is
            // enough.
            return bytes.Take(8).SequenceEqual(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A })
                   || (bytes[0] == 0xFF && bytes[1] == 0xD8 && bytes[2] == 0xFF)
                   || Encoding.ASCII.GetString(bytes, 0, 6) == "GIF87a" || Encoding.ASCII.GetString(bytes, 0, 6) == "GIF89a"
                   || (Encoding.ASCII.GetString(bytes, 0, 4) == "RIFF" && Encoding.ASCII.GetString(bytes, 8, 4) == "WEBP");
        }

        /// <summary>An HTML page came instead of the server's answer (a captive portal)</summary>
        public static bool IsHtmlDocumentForPOST(string response)
        {
            // only the start of the document: answers may carry html texts in their CDATA
            var start = response.TrimStart();
            // Both prefixes are compared case-sensitively.
            return start.StartsWith("<!doctype html") || start.StartsWith("<html");
        }

        private static string DecryptIfEncrypted(string text)
        {
            var trimmed = text.Trim();
            // Empty answers, and answers that start like XML, a JSON object or a JSON array, are
            // treated as plain and returned untrimmed.
            if (trimmed.Length == 0 || trimmed.StartsWith("<") || trimmed.StartsWith("{") || trimmed.StartsWith("["))
            {
                return text;
            }
            try
            {
                return Crypto.LpDecryptString(trimmed);
            }
            catch (Exception)
            {
                // If decryption fails, the original text is returned and the request does not
                // fail.
                return text;
            }
        }

        private static WebException ToWebException(Exception e, string type)
        {
            // HttpClient reports a cancelled token, here the expiry of timeoutMs, as an
            // OperationCanceledException or a subclass of it.
            if (e is OperationCanceledException)
            {
                return new WebException("The request timed-out: " + type, e, WebExceptionStatus.Timeout, null);
            }
            // Every other failure is reported as ConnectFailure, with the request type added to
            // the message.
            return new WebException(e.Message + " (" + type + ")", e, WebExceptionStatus.ConnectFailure, null);
        }

        private static bool AnyNetworkEnabled()
        {
            if (!LpBackend.IsInitialized() || LpBackend.Instance.PlatformConfiguration == null)
            {
                // Before the backend is initialized, or when it has no platform configuration, the
                // network is assumed to be on.
                return true;
            }
            return LpBackend.Instance.PlatformConfiguration.IsCellularDataEnabled() || LpBackend.Instance.PlatformConfiguration.IsWiFiEnabled();
        }
    }
}
