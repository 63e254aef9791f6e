/*
 * Parses the reply to an SMS code request. Result comes from the root "result" attribute through
 * Convert.ToBoolean. Message holds the CDATA of a "message" element if one is present, and an
 * empty string otherwise.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;

namespace BackendLibrary.Backend.ExternalIntegration.SmsCodeRequest
{
    public class SmsCodeRequestResponse : Response
    {
        public bool Result { get; set; }

        public string Message { get; set; }

        public SmsCodeRequestResponse(string responseString) : base(responseString)
        {
        }

        public override void Parse()
        {
            Result = Convert.ToBoolean(RootElement.GetAttributeValueTag("result"));
            Message = RootElement.Contains("message") ? RootElement.GetCData("message") : "";
        }
    }
}
