/*
 * Sends one POST to a payment gate with a bearer key and returns the HTTP status code together
 * with the body text, whatever the status.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace TorriDor
{
    /// <summary>
    /// POST over TLS to a payment gate with the gate's secret key (bearer): the status code and the answer text
    /// </summary>
    public static class TlsSocketRequester
    {
        /// <summary>
        /// A single client is shared by every call. A call that takes longer than 90 seconds ends
        /// with a TaskCanceledException from SendAsync.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(90) };

        public static async Task<Tuple<int, string>> SendRequest(string url, string apiKey, string body, string contentType)
        {
            using (var request = new HttpRequestMessage(HttpMethod.Post, url))
            {
                // The key is set on each request rather than on the shared client, so calls with
                // different keys do not interfere.
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", apiKey);
                request.Content = new StringContent(body ?? "", Encoding.UTF8,
                    string.IsNullOrEmpty(contentType) ? "application/x-www-form-urlencoded" : contentType);
                using (var response = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    // Non-2xx codes are returned, not thrown, so callers must check the number
                    // themselves.
                    return new Tuple<int, string>((int)response.StatusCode, await response.Content.ReadAsStringAsync().ConfigureAwait(false));
                }
            }
        }
    }
}
