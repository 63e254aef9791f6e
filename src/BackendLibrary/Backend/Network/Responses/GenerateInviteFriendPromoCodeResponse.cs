/*
 * Reads the generated invite code and its expiry from a single child element.
 */
using System;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="generate-invite-friend-promo-code"&gt;&lt;invite-friend-promo-code code expiration-timestamp/&gt;&lt;/response&gt;
    /// </summary>
    public class GenerateInviteFriendPromoCodeResponse : Response
    {
        public int Code { get; set; }
        public long ExpirationTimestamp { get; set; }

        public GenerateInviteFriendPromoCodeResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            // The child element must be present; without it codeElement is null and reading its
            // attributes throws.
            var codeElement = RootElement.GetElement("invite-friend-promo-code");
            // Code is numeric, so a code sent as "0042" is stored as 42.
            Code = Convert.ToInt32(codeElement.GetAttributeValue("code"));
            ExpirationTimestamp = Convert.ToInt64(codeElement.GetAttributeValue("expiration-timestamp"));
        }
    }
}
