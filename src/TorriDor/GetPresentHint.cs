/*
 * Defines the present-screen hint that explains how to get the present with id CardId, using the
 * partner hint of type PresentScreenHowToGetPresent. Points must be visible and the card must
 * resolve to a Present that is not yet validated. That present must be usable now and affordable
 * with current points. IsNeedToShowCantGetPresentNow must not flag it, and the present screen must
 * be current.
 */
using System;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class GetPresentHint : HintMessage
    {
        public int CardId
        {
            get;
            set;
        }
        /// <summary>
        /// The base constructor runs SetupConditions before CardId is assigned here, which is why
        /// the conditions read CardId only inside lambdas, at check time.
        /// </summary>
        public GetPresentHint(int cardId) : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint => hint.Type == HintType.PresentScreenHowToGetPresent))
        {
            CardId = cardId;
        }

        public override void SetupConditions()
        {
            Func<Tuple<bool, string>> pointsAvailable = () => new Tuple<bool, string>(!Engine.Instance.Model.IsFeatureActive("hide_points_everywhere"), "Points are not available");


            // Fetches the card again on every call, so each condition sees the current backend
            // state and the id assigned after setup.
            Func<Present> present = () => LpBackend.Instance.GetCard(CardId) as Present;
            Func<Tuple<bool, string>> hasPresent = () => new Tuple<bool, string>(
                present() != null, "No present found");

            Func<Tuple<bool, string>> presentNotValidated = () =>
                new Tuple<bool, string>(!Engine.Instance.Model.UserValidatedPresent, "User has already validated present");

            Func<Tuple<bool, string>> presentUsableNow =
                () => new Tuple<bool, string>(present().CanUseNow(), "Cannot use present now");
            Func<Tuple<bool, string>> enoughPoints = () => new Tuple<bool, string>(Engine.Instance.Model.GetPointsAmount() >= present().GetPrice(), "Not enough points");
            Func<Tuple<bool, string>> canGetPresentNow = () => new Tuple<bool, string>(!LpBackendUtils.IsNeedToShowCantGetPresentNow(CardId), "Cannot get present now");
            Func<Tuple<bool, string>> onPresentScreen =
                CreateScreenCondition(ApplicationScreenType.PresentScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { pointsAvailable, hasPresent, presentNotValidated, presentUsableNow, enoughPoints, onPresentScreen, canGetPresentNow });
        }

    }
}
