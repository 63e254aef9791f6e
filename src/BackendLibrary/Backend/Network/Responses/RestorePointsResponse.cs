/*
 * Reads a restore-points reply: the success attribute becomes Success, and the root's text becomes
 * ResultText.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    public class RestorePointsResponse : Response
    {
        public bool Success { get; set; }
        public string ResultText { get; set; }

        public RestorePointsResponse(string response)
            : base(response) { }

        public override void Parse()
        {
            Success = Convert.ToBoolean(RootElement.GetAttributeValue("success"));
            ResultText = this.RootElement.Value;
        }
    }
}
