/*
 * Parses the registration reply. Accepted comes from the root "accepted" attribute through
 * Convert.ToBoolean. Message takes the CDATA of a "message" element when one is present, and an
 * empty string otherwise.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;

namespace BackendLibrary.Backend.ExternalIntegration.RegisterNewClient
{
    public class RegisterNewClientResponse : Response
    {
        public bool Accepted { get; set; }

        public string Message { get; set; }

        public RegisterNewClientResponse(string responseString) : base(responseString)
        {
        }

        public override void Parse()
        {
            Accepted = Convert.ToBoolean(RootElement.GetAttributeValueTag("accepted"));
            Message = RootElement.Contains("message") ? RootElement.GetCData("message") : "";
        }
    }
}
