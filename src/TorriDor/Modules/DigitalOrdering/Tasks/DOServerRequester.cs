/*
 * Posts a JSON body to a digital-ordering endpoint by appending the type to the server base URL
 * under /digitalordering/api/v1/. The type is also passed as the request name, and the response is
 * handed back only when it is a string.
 */
using System;
using System.Threading.Tasks;
using BackendLibrary.LogFolder;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
    public class DOServerRequester: AbstractSimpleServerRequester
    {
        public static async Task<string> SendPostRequest(string request, string type, string waitingType = "")
        {
            var response = await AbstractSimpleServerRequester.SendPostRequest (Server.GetDOPhoneServerUrl () + "/digitalordering/api/v1/" + type, type, request, "DOServerRequester", 50000, 1, true, false);
            // Any non-string response reaches callers as null, which both task classes treat as
            // failure.
            if (response is string) 
            {
                return response as string;
            }
            return null;
        }
    }
}
