/*
 * Works out the network state by pinging the backend up to three times, one second apart, then
 * falling back to an external connectivity-check page. A ping reply of "true" or "false" sets
 * NormalConnection and returns. Every other outcome sets Engine.NetworkState and throws an
 * exception that names the cause. A success body from the check page means the internet works but
 * the backend does not. Any other body over WiFi counts as a captive portal, and otherwise the
 * exception depends on whether cellular data or WiFi is enabled.
 */
using System;
using System.Text;
using System.Threading;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SmartPingTask : Task
    {
        const int RetryMaxTimes = 3;
        const int RetryDelay = 1000; //ms
        
        public SmartPingTask(bool isNecessaryTask = false) : base ("SmartPingTask", isNecessaryTask)
        {}

        public override void ExecuteTask()
        {
            // trying to ping our server
            for (int i = 0; i < RetryMaxTimes; i++)
            {
                var response = PingOurServer();
                // Only these two literal replies count as reachable; null from a failed ping goes
                // on to the next attempt.
                if (response == "true" || response == "false")
                {
                    //currently it means "some kind of internet" for us
                    Engine.NetworkState = NetworkState.NormalConnection;
                    Engine.Instance.Model.SavedForceUpdateInfo = null;
                    return;
                }

                LpLogger.LOG_I("Smart-Ping failed: attempt " + i);
                // Sleeps even after the last attempt, so a total failure waits three seconds
                // before the fallback.
                Thread.Sleep(RetryDelay);
            }
            
            //now trying to ping apple
            string responseFromApple = PingAppleCheckConnectionPage();
            LpLogger.LOG_W($"Smart-Ping: apple response: '{responseFromApple}'");

            if (responseFromApple != null)
            {
                // Lower-cased first so the body marker matches regardless of case.
                if (responseFromApple.ToLowerInvariant().Contains("<body>success</body>"))
                {
                    Engine.NetworkState = NetworkState.NormalConnection;
                    throw new LpServiceUnavaliableException("Our server (" + LpBackend.Instance.ServerUrl + ") doesn't ping, but Apple pings");
                }

                else if (LpBackend.Instance.PlatformConfiguration.IsConnectedViaWiFi())
                {
                    Engine.NetworkState = NetworkState.NoInternetConnection;
                    throw new LpWiFiCaptivePortalException(
                        "Captive portal detected (strange response to Apple ping + connected via WiFi)");
                }
            }
            // Reached when the check page returned null, or a body without the marker while not on
            // WiFi.
            Engine.NetworkState = NetworkState.NoInternetConnection;

            if (!AnyNetworkEnabled())
            {
                Engine.NetworkState = NetworkState.NoInternetConnection;
                throw new LpNetworkTurnedOffException("Mobile and WiFi internet connections turned off");
            }

            Engine.NetworkState = NetworkState.NoInternetConnection;
            // unknown if our server is here or not
            throw new LpNoInternetException("Smart-ping result: no internet");
        }
        
        private string PingOurServer()
        {
            try
            {
                var pingRequest = new SmartPingRequest();
                var requestToServer = pingRequest.GenerateRequestAndCatchExceptions();

                if (string.IsNullOrWhiteSpace(requestToServer))
                    throw new LpEmptyRequestException();

                // we're using direct request because of ping policy
                string anotherUrlGet = ModelFolder.Server.GetServerByUrl(Engine.Instance.PersistenceFields.ServerUrl).UrlGet;
                // A GET to the server's UrlGet address with a 10000 ms timeout; a non-null result
                // makes that address the stored server url.
                var result = ServerRequester.SendGetRequest(requestToServer, ToString(), anotherUrlGet, 10000).Result;
                if (result != null)
                {
                    // anotherUrlGet provides us response - so if no exception occured then we're good and should use "UrlGet" server to other requests 
                    Engine.Instance.PersistenceFields.ServerUrl = anotherUrlGet;
                    return Encoding.UTF8.GetString(result, 0, result.Length);    // it can be null in test-purposes
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Smart-ping network error: " + e.Message);
            }
            return null;
        }

        private string PingAppleCheckConnectionPage()
        {
            try
            {
                var res = (byte[]) AbstractSimpleServerRequester.SendGetForOtherSite(@"http://www.apple.com/library/test/success.html", "ServerRequester", 30000).Result;
                LpLogger.LOG_W($"Smart-Ping: apple response bytes: {res}");
                if (res == null)
                {
                    return null;
                }
                // An array shorter than three bytes makes this line throw, and the catch then
                // returns null.
                LpLogger.LOG_W($"Smart-Ping: apple response first bytes: {res[0]}, {res[1]}, {res[2]}");
                LpLogger.LOG_W($"Smart-Ping: apple response bytes: {res.Length}");
                return Encoding.UTF8.GetString(res, 0, res.Length);
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Exception while ping Apple: " + e.Message);
                return null;
            }
        }

        private bool AnyNetworkEnabled()
        {
            // Checks only whether cellular data or WiFi is switched on.
            return LpBackend.Instance.PlatformConfiguration.IsCellularDataEnabled() || LpBackend.Instance.PlatformConfiguration.IsWiFiEnabled();
        }
    }
}
