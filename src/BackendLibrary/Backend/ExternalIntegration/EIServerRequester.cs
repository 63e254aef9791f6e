/*
 * Posts an integration request to the partner's external server at ServerUrl + "/1.0/" + type, so
 * type "sms-verification" goes to ServerUrl/1.0/sms-verification. A non-string reply becomes null,
 * and a string that contains the request type is returned as is. Any other string, the empty
 * string included, is logged and replaced with ERROR, so only null reaches the callers'
 * blank-reply branch.
 */
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.ExternalIntegration
{
    public class EIServerRequester : AbstractSimpleServerRequester
    {
        public const string ERROR = "ERROR";

        public static async Task<string> SendPostRequest(string request, string type)
        {
            var result = await AbstractSimpleServerRequester.SendPostRequest(Engine.Instance.Model.PartnerInfo.ExternalIntegration.ServerUrl + "/1.0" + "/" + type, type, request, "EIServerRequester",
                50000, 1, false, false);
            if (!(result is string))
            {
                return null;
            }
            if ((result as string).Contains(type))
            {
                return result as string;
            }
            LpLogger.LOG_E("Error type response from EIS: " + result);
            return EIServerRequester.ERROR;
        }
    }
}
