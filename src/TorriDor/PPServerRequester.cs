/*
 * Posts a request to the payment processing server and returns the raw reply only when it is a
 * string containing the expected marker; anything else is logged and yields null.
 */
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;

namespace TorriDor
{
    public class PPServerRequester : AbstractSimpleServerRequester
    {
        public static async Task<string> SendPostRequest(string request, string type, string waitingType = "", int version = 1)
        {
            // For the default version 1 the endpoint is the server URL plus "API/1.0", and the
            // type is appended after a slash.
            var url = PaymentModule.Instance.PPServerUrl + "API/" + version + ".0";
            // Uses the current payment model's timeout, or 50 seconds when no model is set,
            // converted to milliseconds.
            var timeOut = PaymentModule.Instance.PaymentProcessingModel != null ? PaymentModule.Instance.PaymentProcessingModel.MakePaymentTimeoutSec: 50;
            var obj = await AbstractSimpleServerRequester.SendPostRequest(url + "/" + type, type, request, nameof(PPServerRequester), timeOut * 1000, 1, true, false);
            if (obj is string)
            {
                if ((obj as string).Contains(waitingType))
                {
                    return obj as string;
                }
                LpLogger.LOG_E("Error type response from PPS: " + obj, null, null);
            }
            return null;
        }
    }
}
