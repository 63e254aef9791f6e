/*
 * Wraps WebClient GET and form POST calls to social network APIs and parses each reply as a JSON
 * object. Any failure, whether a non-success HTTP status, a network error or a reply that is not a
 * JSON object, is logged and returned as null. Callers treat null as failure.
 */
using System;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;

namespace BackendLibrary.SocialNetworks
{
    /// <summary>HTTP-запросы к API социальных сетей (GET/POST формы, ответ - JSON)</summary>
    public static class SocialNetworkRequester
    {
        public static JObject Get(string url)
        {
            try
            {
                using (var wc = new WebClient())
                {
                    return JObject.Parse(wc.DownloadString(url));
                }
            }
            catch (Exception ex)
            {
                // Only the part before '?' is logged, so query parameters such as the access token
                // stay out of the log.
                LpLogger.LOG_W("Social network request failed: " + url.Split('?')[0], ex);
                return null;
            }
        }

        public static JObject Post(string url, NameValueCollection values)
        {
            try
            {
                using (var wc = new WebClient())
                {
                    // UploadValues sends the collection form-urlencoded and returns raw bytes,
                    // which are decoded as UTF-8 before parsing.
                    return JObject.Parse(Encoding.UTF8.GetString(wc.UploadValues(url, values)));
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("Social network post failed: " + url.Split('?')[0], ex);
                return null;
            }
        }
    }
}
