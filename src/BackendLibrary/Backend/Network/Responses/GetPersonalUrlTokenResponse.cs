/*
 * Reads a get-personal-url-token response: when Parse runs, the CDATA text of the root element's
 * token and url children becomes Token and Url.
 */
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="get-personal-url-token"&gt;&lt;token&gt;CDATA&lt;/token&gt;&lt;url&gt;CDATA&lt;/url&gt;?&lt;/response&gt;
    /// </summary>
    public class GetPersonalUrlTokenResponse : Response
    {
        public string Token { get; set; }
        public string Url { get; set; }

        public GetPersonalUrlTokenResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Token = RootElement.GetCData("token");
            Url = RootElement.GetCData("url");
        }
    }
}
