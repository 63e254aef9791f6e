/*
 * Reads the server's answer to the client-existence check. Parse turns the root "found" attribute
 * into Found through Convert.ToBoolean, which accepts "true" or "false" in any letter case and
 * throws FormatException on any other text.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;

namespace BackendLibrary.Backend.ExternalIntegration.CheckClientExistence
{
    public class CheckClientExistenceResponse : Response
    {
        public bool Found { get; set; }

        public CheckClientExistenceResponse(string responseString) : base(responseString)
        {
        }

        public override void Parse()
        {
            Found = Convert.ToBoolean(RootElement.GetAttributeValueTag("found"));
        }
    }
}
