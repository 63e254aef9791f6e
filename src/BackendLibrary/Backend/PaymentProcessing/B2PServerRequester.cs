/*
 * Sends a card purchase to the payment gateway's webapi/Purchase endpoint as a form-encoded POST
 * and reduces the reply to a string. Both public entry points call the private DoRequest. A saved
 * card is identified by its token, and a new card by pan, name, month and year. The gateway host
 * is chosen from the persisted server URL. Callers compare the result with SuccessString and
 * ErrorStatusCode. Anything else is the response body, or null when nothing usable came back.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;
using RestSharp;
using IRestResponse = RestSharp.IRestResponse;

namespace BackendLibrary.Backend.PaymentProcessing
{
    public class B2PServerRequester
    {
        public const string SuccessString = "SUCCESS";
        /// <summary>
        /// Returned for every status other than 200 and 302, including 301, 303 and 307, because
        /// only HttpStatusCode.Redirect (302) is matched below.
        /// </summary>
        public const string ErrorStatusCode = "ERROR_STATUS_CODE";

        private const string HostDebug = "https://test.best2pay.net/";

        private const string HostRelease = "https://pay.best2pay.net/";

        public static async Task<string> DoRequestWith3DSCard(int sector, int orderId, decimal amount, decimal fee, int currency, string signature, string cvc, string token)
        {
            // Saved-card path: knownCard is true, so the empty pan and name and the zero month and
            // year are placeholders that the body format never reads.
            return await DoRequest(true, sector, orderId, amount, fee, currency, signature, cvc, "", "", 0, 0, token);
        }

        public static async Task<string> DoRequestWithUnknownCard(int sector, int orderId, decimal amount, decimal fee, int currency, string signature, string cvc, string pan, string name, int month, int year)
        {
            // New-card path: no token is passed, and the body asks the gateway for one with
            // get_token=1.
            return await DoRequest(false, sector, orderId, amount, fee, currency, signature, cvc, pan, name, month, year);
        }

        private static async Task<string> DoRequest(bool knownCard, int sector, int orderId, decimal amount, decimal fee, int currency, string signature, string cvc, string pan = "", string name = "", int month = 0, int year = 0, string token = "", int timeoutMs = 1000 * 90)
        {
            // Only a URL that Server maps to RELEASE_SERVER reaches the release host; any other
            // value, including an unrecognised one, goes to the test host.
            string host = Server.GetServerByUrl(Engine.Instance.PersistenceFields.ServerUrl) == Server.RELEASE_SERVER ? HostRelease : HostDebug;
            string url = host + "webapi/Purchase";
            var method = Method.POST;

            RestClient client = new RestClient
            {
                BaseUrl = new Uri(url),
                Timeout = timeoutMs,
            };
            client.ClearHandlers();
            // Redirects are not followed, so a 302 stays visible here and its Location header can
            // be checked.
            client.FollowRedirects = false;
            RestRequest request = new RestRequest
            {
                Method = method,
            };

            try
            {
                request.Parameters.Clear();

                request.Timeout = timeoutMs;

                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                request.AddHeader("Accept", "application/xml,application/xhtml+xml,text/html;q=0.9,text/plain;q=0.8,image/png,*/*;q=0.5");

                string body = "";
                // InvariantCulture keeps a dot as the decimal separator whatever the device
                // locale, e.g. amount 150.5m and fee 0m become amount=150.5 and fee=0.
                if (knownCard)
                {
                    /* For save card */
                    body = string.Format(CultureInfo.InvariantCulture, "sector={0}&id={1}&action=pay&amount={2}&currency={3}&cvc={4}&token={5}&signature={6}&fee={7}",
                        sector, orderId, amount, currency, cvc, token, signature, fee);
                }
                else
                {
                    /* For not save card */
                    body = string.Format(CultureInfo.InvariantCulture, "sector={0}&id={1}&get_token=1&action=pay&amount={2}&currency={3}&pan={4}&name={5}&cvc={6}&month={7}&year={8}&signature={9}&fee={10}",
                        sector, orderId, amount, currency, pan, name, cvc, month, year, signature, fee);
                }

                request.AddParameter("application/x-www-form-urlencoded", body, ParameterType.RequestBody);

                IRestResponse response = await BackendLibrary.Backend.EngineFolder.AbstractSimpleServerRequester.LpExecuteTaskAsyncMethod(client, request);

                // 200 returns the raw body; 302 returns SuccessString only when Location contains
                // the expected host fragment, otherwise it falls through to the final null; any
                // other status returns ErrorStatusCode.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return response.Content;
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.Redirect)
                {
                    Parameter locationHeader = response.Headers.FirstOrDefault(parameter => parameter.Name == "Location");
                    if (locationHeader != null && locationHeader.Value.ToString().Contains("syvetor.com"))
                    {
                        return SuccessString;
                    }
                }
                else
                {
                    return ErrorStatusCode;
                }
            }
            catch (Exception ex)
            {
                // Any exception while building, sending or reading the request is logged and
                // reported as null, the same value a non-matching redirect produces.
                LpLogger.LOG_E("Cannot connect with b2p", ex);
                return null;
            }
            return null;
        }
    }
}
