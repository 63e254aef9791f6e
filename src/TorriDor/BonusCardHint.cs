/*
 * Defines the main-screen bonus card hint, built from the partner hint of type
 * MainScreenBonusCard. SetupConditions, which the HintMessage constructor runs only when that hint
 * exists, registers five checks. The hint must not have been shown this session or in the last 30
 * minutes. A bonus card must exist and not yet be validated, and the main screen must be current.
 * Each check pairs a pass flag with a reason text that describes the failing case.
 */
using System;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class BonusCardHint : HintMessage
    {
        public BonusCardHint() : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint => hint.Type == HintType.MainScreenBonusCard))
        {
        }

        public override void SetupConditions()
        {
            Func<Tuple<bool, string>> notShownYet = () => new Tuple<bool, string>(!HintMessage.WasBonusCardOnMainScreenShown, "Hint was already shown");
            Func<Tuple<bool, string>> hasBonusCard = () => new Tuple<bool, string>(Engine.Instance.Model.BonusCard != null, "No bonuscard found");


            // Elapsed milliseconds since the hint last opened; OnStartShowingHint writes this
            // timestamp.
            long millisLeftBeforeAgainPossibleToShow = LpDateTime.DateTimeTotalMillis(LpDateTime.Now) -
                Engine.Instance.Model.HintBonusCardOnMainScreenShownTimestamp;
            // Computed once here, so the lambda below returns the result from setup time. Example:
            // shown 20 minutes earlier gives 1,200,000, which is below 1,800,000, so the check
            // fails.
            bool isHintWasShownInLast30Min = millisLeftBeforeAgainPossibleToShow < 30 * 60 * 1000;
            Func<Tuple<bool, string>> notShownInLast30Min = () => new Tuple<bool, string>(!isHintWasShownInLast30Min, "Hint was shown in last 30 minutes");


            Func<Tuple<bool, string>> bonusCardNotValidated = () =>
                new Tuple<bool, string>(!Engine.Instance.Model.UserValidatedBonusCard, "User has already validated bonuscard");

            Func<Tuple<bool, string>> onMainScreen =
                CreateScreenCondition(ApplicationScreenType.MainScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { notShownYet, hasBonusCard, notShownInLast30Min, bonusCardNotValidated, onMainScreen });
        }

    }
}
