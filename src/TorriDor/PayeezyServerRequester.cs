/*
 * Tokenizes a card with Payeezy. SaveCustomer turns the year into two digits, and GetToken builds
 * a GET URL whose query carries the card data and the keys from the configured PayeezyGateInfo.
 * The reply is wrapped in a callback, so the wrapper is stripped before the JSON is read. The
 * token value, type and expiry are joined into one comma-separated string in the ResponseResult. A
 * payment-required status yields the gateway's message, which is shown to the user; any other
 * outcome yields ResponseResult.Fail.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json.Linq;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.EngineFolder;

namespace TorriDor
{
    public class PayeezyServerRequester : BaseGateServerRequester
    {
        public PayeezyServerRequester(string cvv, string pan, int month, int year, BankCard.Types type) : base(cvv, pan, month, year, type)
        {
        }

        public override async Task<ResponseResult> SaveCustomer()
        {
            // Takes the last two digits of a four-digit year, e.g. 2027 gives "27"; a year with
            // fewer than four digits makes Substring throw here, outside GetToken's try.
            string yearStr = year.ToString().Substring(2, 2);
            return await GetToken(pan, month, yearStr, cvv, type);
        }

        private static async Task<ResponseResult> GetToken(string pan, int month, string year, string cvc, string type)
        {
            try
            {
                var gateInfo = PaymentModule.Instance.GateInfo as PayeezyGateInfo;
                var expDate = "" + month + year;
                // Pads a one-digit month so the date is MMYY, e.g. month 3 and "27" give "327",
                // then "0327".
                if (expDate.Length == 3)
                {
                    expDate = "0" + expDate;
                }
                var parameters = string.Format("?callback=Payeezy.callback&ta_token={0}&auth=false&type=FDToken", gateInfo.TaToken) +
                string.Format("&credit_card.type={0}&credit_card.cardholder_name=Not Provided&credit_card.card_number={1}", type, pan) +
                string.Format("&credit_card.exp_date={0}&credit_card.cvv={1}&apikey={2}&js_security_key={3}", expDate, cvc, gateInfo.ApiKey, gateInfo.JSSecurityKey);
                var url = gateInfo.Url + "/v1/securitytokens";
                var statCode_Content_Pair = await SendGetRequest(url + parameters);
                var statusCode = statCode_Content_Pair.Item1;
                var content = statCode_Content_Pair.Item2;
                if (statusCode == HttpStatusCode.OK)
                {
                    //Can be status 200 even if customer has errors. Check it
                    if (content.Contains("Error"))
                    {
                        LpLogger.LOG_E("Cannot connect with payeezy, content: " + content, null, null);
                        return ResponseResult.Fail;
                    }
                    else
                    {
                        // Strips the callback wrapper by removing the prefix and every ')'
                        // character, leaving the JSON object; the three token fields are then
                        // returned as "value,type,exp_date".
                        var obj = JObject.Parse(content.Replace("Payeezy.callback(", "").Replace(")", ""));
                        var sourceId = obj["results"]["token"]["value"].ToString();
                        var transactionState = obj["results"]["token"]["type"].ToString(); //FDToken
                        var responseDatetime = obj["results"]["token"]["exp_date"].ToString();
                        return new ResponseResult(true, sourceId + "," + transactionState + "," + responseDatetime);
                    }
                }
                else if (statusCode == HttpStatusCode.PaymentRequired)
                {
                    // A 402 body is parsed as JSON with an error.message field; the message is
                    // logged, shown in an OK dialog and returned with a false result.
                    var obj = JObject.Parse(content);
                    var message = obj["error"]["message"].ToString();
                    LpLogger.LOG_W("Error message (payeezy): " + message, null, null);
                    MessagesConstructor.CreateOkMessage(message, null, ApplicationScreenType.Default);
                    return new ResponseResult(false, message);
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cannot connect with payeezy", ex, null);
                return ResponseResult.Fail;
            }
            //No token
            return ResponseResult.Fail;
        }

        /// <summary>
        /// The whole URL, query included, is set as the client's base URL; redirects are not
        /// followed, so a redirect reply comes back with its own status and ends in Fail.
        /// </summary>
        private static async Task<Tuple<HttpStatusCode, string>> SendGetRequest(string urlString, Method method = Method.GET, string body = null)
        {
            HttpStatusCode status;
            string content;
            var restRequest = new RestRequest
            {
                Method = method
            };
            restRequest.Parameters.Clear();
            var restClient = new RestClient
            {
                BaseUrl = new Uri(urlString)
            };
            restClient.ClearHandlers();
            restClient.FollowRedirects = false;
            var responce = await AbstractSimpleServerRequester.LpExecuteTaskAsyncMethod(restClient, restRequest);
            status = responce.StatusCode;
            content = responce.Content;
            return new Tuple<HttpStatusCode, string>(status, content);
        }
    }
}
