/*
 * Defines the main-screen first-present hint, of type MainScreenFirstPresent. It is for a first
 * launch where the start present is among the shown cards, usable now and affordable. A static
 * flag, which HintMessage sets when this hint opens, keeps it from showing again while that flag
 * stays set.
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
    public class FirstPresentHint : HintMessage
    {
        public FirstPresentHint() : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint => hint.Type == HintType.MainScreenFirstPresent))
        {
        }

        public override void SetupConditions()
        {
            Func<Tuple<bool, string>> notShownYet = () => new Tuple<bool, string>(!HintMessage.WasFirstPresentOnMainScreenShown, "Hint was already shown");
            // Looked up once when the conditions are set up, by StartPresentId. It is null when
            // that card is missing or is not a Present, which makes firstPresentShown fail.
            Present firstPresent = LpBackend.Instance.GetCard(Engine.Instance.Model.StartPresentId) as Present;
            Func<Tuple<bool, string>> firstPresentShown = () => new Tuple<bool, string>(firstPresent != null &&
                          Engine.Instance.Model.AllShownCards.Contains(firstPresent), "No first present found");
            Func<Tuple<bool, string>> isFirstLaunch = () => new Tuple<bool, string>(Engine.IsFirstLaunchInHistory(), "Not first launch in history");

            Func<Tuple<bool, string>> presentUsableNow =
                () => new Tuple<bool, string>(firstPresent.CanUseNow(), "Cannot use present now");
            // Equal values pass: 100 points against a price of 100 is enough.
            Func<Tuple<bool, string>> enoughPoints = () => new Tuple<bool, string>(Engine.Instance.Model.GetPointsAmount() >= firstPresent.GetPrice(), "Not enough points");

            Func<Tuple<bool, string>> onMainScreen =
                CreateScreenCondition(ApplicationScreenType.MainScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { notShownYet, firstPresentShown, isFirstLaunch, presentUsableNow, enoughPoints, onMainScreen });
        }

    }
}
