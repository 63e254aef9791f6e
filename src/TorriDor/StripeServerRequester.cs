/*
 * Saves a card as a Stripe customer. DoRequestWithSaving puts the card fields into the query
 * string of the customers endpoint and sends it through TlsSocketRequester with the secret key
 * from the configured StripeGateInfo. On 200 the customer id from the JSON reply is returned. On
 * 402 the gateway's message is logged, shown and returned with a false result. Any other status,
 * or an exception, gives ResponseResult.Fail.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Utils;
using BackendLibrary;
using BackendLibrary.LogFolder;

namespace TorriDor
{
    public class StripeServerRequester : BaseGateServerRequester
    {
        const string HostSaveCard = "https://api.stripe.com/v1/customers";

        public StripeServerRequester(string cvv, string pan, int month, int year, BankCard.Types type) : base(cvv, pan, month, year, type)
        {
        }

        public override async Task<ResponseResult> SaveCustomer()
        {
            return await DoRequestWithSaving();
        }

        private async Task<Tuple<HttpStatusCode, string>> SendPostRequest(string urlString, string apiKey)
        {
            var statCode_Content_Pair = await TlsSocketRequester.SendRequest(urlString, apiKey, "", "");
            // The numeric status from the socket requester is cast to HttpStatusCode so the caller
            // can compare it with the enum values.
            var statusCode = (HttpStatusCode) statCode_Content_Pair.Item1;
            var content = statCode_Content_Pair.Item2;
            return new Tuple<HttpStatusCode, string>(statusCode, content);
        }

        private async Task<ResponseResult> DoRequestWithSaving(int timeoutMs = 90000)
        {
            try
            {
                // A GateInfo that is not a StripeGateInfo makes this cast yield null, and the
                // resulting exception is caught and logged as a connection failure.
                var stripeGateInfo = PaymentModule.Instance.GateInfo as StripeGateInfo;
                var apiKey = stripeGateInfo.SecretApiKey;
                // Card fields go in bracketed keys such as source[number]; month and year are sent
                // as plain integers, e.g. 3 and 2027.
                var parameters = string.Format("?source[object]=card&source[number]={0}&source[exp_month]={1}&source[exp_year]={2}&source[cvc]={3}", pan, month, year, cvv);
                var url = HostSaveCard + parameters;
                var statCode_Content_Pair = await SendPostRequest(url, apiKey);
                var statusCode = statCode_Content_Pair.Item1;
                var content = statCode_Content_Pair.Item2;
                if (statusCode == HttpStatusCode.OK)
                {
                    var obj = JObject.Parse(content);
                    var sourceId = obj["id"].ToString();
                    return new ResponseResult(true, sourceId);
                }
                else if (statusCode == HttpStatusCode.PaymentRequired)
                {
                    var obj = JObject.Parse(content);
                    var message = obj["error"]["message"].ToString();
                    LpLogger.LOG_W("Error message (stripe): " + message, null, null);
                    MessagesConstructor.CreateOkMessage(message, null, ApplicationScreenType.Default);
                    return new ResponseResult(false, message);
                }
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Cannot connect with stripe", ex, null);
                return ResponseResult.Fail;
            }
            //No token
            return ResponseResult.Fail;
        }
    }
}
