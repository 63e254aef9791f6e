/*
 * Reads whether the server accepted the sent user data from the root's accepted attribute, which
 * must be true or false.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    public class SendUserDataResponse : Response
    {
        public bool Result { get; set; }

        public SendUserDataResponse(string response)
            : base(response) { }

        public override void Parse()
        {
            Result = Convert.ToBoolean(RootElement.GetAttributeValue("accepted"));
        }
    }
}
