/*
 * Reads the client's identifiers for the chosen city directly from two root attributes.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>&lt;response type="change-city" client-id public-id/&gt;: the client's identity in the chosen city</summary>
    public class ChangeCityResponse : Response
    {
        public string ClientId { get; set; }
        public int PublicId { get; set; }

        public ChangeCityResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            ClientId = RootElement.GetAttributeValue("client-id");
            // A missing public-id converts to 0; a non-numeric one throws FormatException out of
            // Parse.
            PublicId = Convert.ToInt32(RootElement.GetAttributeValue("public-id"));
        }
    }
}
