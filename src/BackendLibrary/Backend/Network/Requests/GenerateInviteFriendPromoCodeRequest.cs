/*
 * Asks for an invite-friend promo code with a bare request element that carries only the common
 * header attributes.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class GenerateInviteFriendPromoCodeRequest : Request
    {
        public GenerateInviteFriendPromoCodeRequest() : base("generate-invite-friend-promo-code")
        {
        }

        public override void Generate()
        {
            GenerateEmptyRequest();
        }
    }
}
