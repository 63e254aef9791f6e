/*
 * Sends POST and GET requests through the base requester and turns its untyped result into either
 * a value or a typed backend exception. That result may be a string, a byte array, an exception or
 * an HttpStatusCode. POST reports every failure by throwing, while GET returns null for dropped
 * connections and throws only for timeouts and HTTP status codes. Web failures are told apart by
 * searching the exception text.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.EngineFolder.Network
{
    public class ServerRequester : AbstractSimpleServerRequester
    {
        private static string MakeValidXmlString(string txt)
        {
            return Regex.Replace(txt, @"", "", RegexOptions.Compiled);
        }

        /// <summary>
        /// Shared by all callers; set only when a GET request receives an HTTP status code.
        /// </summary>
        public static int CurrentStatusCode { get; set; }

        public static async Task<string> SendPostRequest(string request, string type, int repeatCount = 1, string uri = null, bool requestFromBackground = false, bool useEncryption = true)
        {
            // With no uri given, the POST address comes from the server entry matching the
            // persisted server URL; the request type is then appended as the last path segment.
            if (string.IsNullOrWhiteSpace(uri))
            {
                uri = Server.GetServerByUrl(Engine.Instance.PersistenceFields.ServerUrl).UrlPost;
            } 
            var response = await SendPostRequest(uri + "/" + type, type, request, "ServerRequester", 50000, 1, useEncryption, requestFromBackground);

            switch (response)
            {
                case string s:
                {
                    // An HTML page returned for a POST while on Wi-Fi is treated as a captive
                    // portal page; the text is lowercased before the check.
                    if (IsHtmlDocumentForPOST(s.ToLower()) && LpBackend.Instance.PlatformConfiguration.IsConnectedViaWiFi())
                    {
                        throw new LpWiFiCaptivePortalException("Html response for POST and connected via WiFi: " + type);
                    }

                    // A body that lacks the request type but contains "error" is taken as an error
                    // reply; for "sync", the encrypted request is attached to the exception.
                    if (!s.Contains(type) && s.Contains("error"))
                    {
                        if (type == "sync")
                        {
                            throw new LpUnexpectedResponseException(new ErrorResponse(s), Crypto.LpEncryptString(request));
                        }
                        throw new LpUnexpectedResponseException(new ErrorResponse(s));
                    }
                    return MakeValidXmlString(s);
                }
                case Exception e:
                {
                    if (e is WebException We)
                    {
                        if (We.ToString().Contains("System.Net.Sockets.SocketException") &&
                            We.ToString().Contains("Connection reset by peer"))
                        {
                            LpLogger.LOG_W("Strange cafe wi-fi was found for: " + type + ", status: " + We.Status, We);
                            throw new LpNoResponseException();
                        }

                        if (We.ToString().Contains("Error getting response stream (ReadDone2)"))
                        {
                            throw new LpNoResponseException();
                        }

                        if (We.ToString().Contains("The request timed-out"))
                        {
                            // A timeout is reported as the service being unavailable and names the
                            // configured server URL; any other WebException counts as no response.
                            throw new LpServiceUnavaliableException("TImeout: our server (" + LpBackend.Instance.ServerUrl + ") doesn't responds in time");
                        }

                        throw new LpNoResponseException();
                    }
                    // Network-off and captive-portal exceptions pass through unchanged. Any other
                    // exception, and any result that is neither a string, an exception nor a
                    // status code, ends in LpNoResponseException below.
                    if(e is LpNetworkTurnedOffException || e is LpWiFiCaptivePortalException)
                    {
                        throw e;
                    }
										
                    break;
                }
                default:
                {
                    if (response is HttpStatusCode code)
                    {
                        throw new LpErrorResponseStatusException(code);
                    }

                    break;
                }
            }
            throw new LpNoResponseException();
        }


        /// <summary>
        /// Unlike POST, reset connections and other WebExceptions yield null, as do non-web
        /// exceptions and unknown results, so callers must check for null.
        /// </summary>
        public static async Task<byte[]> SendGetRequest(string request, string requestType, string serverUrl, int timeoutMs = 30000)
        {
            var response = await SendGetRequest(serverUrl, requestType, request, "ServerRequester", timeoutMs);

            switch (response)
            {
                case byte[] array:
                    return array;

                case Exception exception:
                    if (exception is WebException e)
                    {
                        if (e.ToString().Contains("System.Net.Sockets.SocketException") &&
                            e.ToString().Contains("Connection reset by peer"))
                        {
                            LpLogger.LOG_W("Strange cafe wi-fi was found for: " + requestType + ", status: " + e.Status, e);
                            return null;
                        }

                        if (e.ToString().Contains("Error getting response stream (ReadDone2)"))
                        {
                            return null;
                        }

                        // Here the timeout text is looked for in Message rather than the full
                        // exception text, and a timeout becomes a 504 status exception.
                        if (e.Message.Contains("The request timed-out") || e.Message.Contains("Connection timed out"))
                        {
                            //returning 504 Gateway timeout
                            throw new LpErrorResponseStatusException(HttpStatusCode.GatewayTimeout);
                        }

                        LpLogger.LOG_W("WebException was caught for: " + requestType + ", status: " + e.Status, e);
                        return null;
                    }
                    break;

                case HttpStatusCode code:
                    CurrentStatusCode = (int)code;
                    throw new LpErrorResponseStatusException(code);
            }

            return null;
        }
        
    }
}
