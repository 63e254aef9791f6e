/*
 * Defines the sum-input-screen hint showing how to use the bonus card, of type
 * SumScreenHowToUseBonusCard. The hint must not have opened in the last 30 minutes, and the card
 * must not yet be validated. Remote validation must be inactive, and the sum input screen must be
 * current.
 */
using System;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class ValidateBonusCardHint : HintMessage
    {
        public ValidateBonusCardHint() : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint => hint.Type == HintType.SumScreenHowToUseBonusCard))
        {
        }

        public override void SetupConditions()
        {
            long millisLeftBeforeAgainPossibleToShow = LpDateTime.DateTimeTotalMillis(LpDateTime.Now) -
                Engine.Instance.Model.HintUseBonusCardComixShownTimestamp;
            // Evaluated once at setup, from the timestamp that OnStartShowingHint writes. Example:
            // last shown 45 minutes ago gives 2,700,000, which is not below 1,800,000, so the
            // check passes.
            bool isHintWasShownInLast30Min = millisLeftBeforeAgainPossibleToShow < 30 * 60 * 1000;
            Func<Tuple<bool, string>> notShownInLast30Min = () => new Tuple<bool, string>(!isHintWasShownInLast30Min, "Hint was already shown");


            Func<Tuple<bool, string>> bonusCardNotValidated = () =>
                new Tuple<bool, string>(!Engine.Instance.Model.UserValidatedBonusCard, "User has already validated bonuscard");

            Func<Tuple<bool, string>> remoteValidationInactive =
                () => new Tuple<bool, string>(!Engine.Instance.Model.IsFeatureActive("remote-validation"), "Remote validation is active");
            Func<Tuple<bool, string>> onSumInputScreen =
                CreateScreenCondition(ApplicationScreenType.SumInputScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { notShownInLast30Min, bonusCardNotValidated, remoteValidationInactive, onSumInputScreen });
        }

    }
}
