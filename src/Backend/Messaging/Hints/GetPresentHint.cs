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
        public GetPresentHint(int cardId) : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint1 => hint1.Type == HintType.PresentScreenHowToGetPresent))
        {
            CardId = cardId;
        }

        public override void SetupConditions()
        {
            Func<Tuple<bool, string>> c0 = () => new Tuple<bool, string>(!Engine.Instance.Model.IsFeatureActive("hide_points_everywhere"), "Points are not available");


            Func<Present> present = () => LpBackend.Instance.GetCard(CardId) as Present;
            Func<Tuple<bool, string>> c4 = () => new Tuple<bool, string>(
                present() != null, "No present found");

            Func<Tuple<bool, string>> c5 = () =>
                new Tuple<bool, string>(!Engine.Instance.Model.UserValidatedPresent, "User has already validated present");

            Func<Tuple<bool, string>> c7 =
                () => new Tuple<bool, string>(present().CanUseNow(), "Cannot use present now");
            Func<Tuple<bool, string>> c9 = () => new Tuple<bool, string>(Engine.Instance.Model.GetPointsAmount() >= present().GetPrice(), "Not enough points");
            Func<Tuple<bool, string>> c10 = () => new Tuple<bool, string>(!LpBackendUtils.IsNeedToShowCantGetPresentNow(CardId), "Cannot get present now");
            Func<Tuple<bool, string>> c11 =
                CreateScreenCondition(ApplicationScreenType.PresentScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { c0, c4, c5, c7, c9, c11, c10 });
        }

    }
}
