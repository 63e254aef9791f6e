/*
 * Resolves a server url to a set of addresses for POST, GET and digital ordering requests. Five
 * fixed instances form the known list. GetServerByUrl trims the url and compares it with each
 * known server's GET and POST addresses. When nothing matches, it builds a server whose name and
 * all three addresses equal the url. A blank url falls back to the configured server url, and
 * GetDOPhoneServerUrl prefers the engine's persisted url over the configured one.
 */
using System;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// LP server: address for GET requests (ping, images), for POST requests and of the digital ordering server.
    /// A server url that is none of the known ones (a setting, the debug screen, a bad-server answer) is a server of its own.
    /// </summary>
    public class Server
    {
        public static readonly Server RELEASE_SERVER = new Server("release", "https://lp.syvetor.com/lp", "https://lp.syvetor.com/lp-get", "https://do.syvetor.com");
        public static readonly Server TEST_SERVER = new Server("test", "https://lp-test.syvetor.com/lp", "https://lp-test.syvetor.com/lp-get", "https://do-test.syvetor.com");
        public static readonly Server ALPHA_TEST_SERVER = new Server("alpha-test", "https://lp-alpha.syvetor.com/lp", "https://lp-alpha.syvetor.com/lp-get", "https://do-test.syvetor.com");
        public static readonly Server AUTOTEST_SERVER = new Server("autotest", "https://lp-autotest.syvetor.com/lp", "https://lp-autotest.syvetor.com/lp-get", "https://do-test.syvetor.com");
        public static readonly Server TEST2_SERVER = new Server("test2", "https://lp-test2.syvetor.com/lp", "https://lp-test2.syvetor.com/lp-get", "https://do-test.syvetor.com");

        /// <summary>
        /// Only UrlGet and UrlPost are matched, so a url equal to some UrlDO resolves to a server
        /// of its own.
        /// </summary>
        private static readonly Server[] KnownServers = { RELEASE_SERVER, TEST_SERVER, ALPHA_TEST_SERVER, AUTOTEST_SERVER, TEST2_SERVER };

        public string Name { get; }
        public string UrlPost { get; }
        public string UrlGet { get; }
        public string UrlDO { get; }

        /// <summary>
        /// Private, so instances come only from the static fields or from GetServerByUrl.
        /// </summary>
        private Server(string name, string urlPost, string urlGet, string urlDO)
        {
            Name = name;
            UrlPost = urlPost;
            UrlGet = urlGet;
            UrlDO = urlDO;
        }

        public static Server GetServerByUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
            {
                return GetServerByUrl(TorriDor.Configuration.Configuration.ServerUrl);
            }
            // For example, " a/lp/ " becomes "a/lp", which then equals a known UrlPost of "a/lp".
            url = url.Trim().TrimEnd('/');
            var known = KnownServers.FirstOrDefault(server => server.UrlGet == url || server.UrlPost == url);
            // An unknown url "x" yields name, UrlPost, UrlGet and UrlDO all equal to "x".
            return known ?? new Server(url, url, url, url);
        }

        public static string GetDOPhoneServerUrl()
        {
            // Falls back to the configured url when there is no engine, no persistence fields or
            // no ServerUrl.
            var url = Engine.Instance?.PersistenceFields?.ServerUrl ?? TorriDor.Configuration.Configuration.ServerUrl;
            return GetServerByUrl(url).UrlDO;
        }

        public override string ToString()
        {
            return Name + " (" + UrlPost + ")";
        }
    }
}
