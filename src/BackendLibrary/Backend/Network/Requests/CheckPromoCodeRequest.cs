/*
 * Sends check-promo-code with the model's entered promo code as its only attribute, even when it
 * is -1, which SyncRequest treats as no code.
 */
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class CheckPromoCodeRequest : Request
    {
        public CheckPromoCodeRequest() : base("check-promo-code")
        {
        }

        public override void Generate()
        {
            GenerateOneAttributeRequest("promo-code", Engine.Instance.Model.EnteredPromoCode);
        }
    }
}
