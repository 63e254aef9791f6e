/*
 * Holds the payment token the server returns, taken from the text of the token child. Token is
 * null when that child is missing.
 */
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>&lt;response type="get-best2pay-token"&gt;&lt;token&gt;CDATA&lt;/token&gt;&lt;/response&gt;</summary>
    public class GetBest2PayTokenResponse : Response
    {
        public string Token { get; set; }

        public GetBest2PayTokenResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Token = RootElement.GetCData("token");
        }
    }
}
