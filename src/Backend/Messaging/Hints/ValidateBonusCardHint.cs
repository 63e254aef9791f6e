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
        public ValidateBonusCardHint() : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint1 => hint1.Type == HintType.SumScreenHowToUseBonusCard))
        {
        }

        public override void SetupConditions()
        {
            long millisLeftBeforeAgainPossibleToShow = LpDateTime.DateTimeTotalMillis(LpDateTime.Now) -
                Engine.Instance.Model.HintUseBonusCardComixShownTimestamp;
            bool isHintWasShownInLast30Min = millisLeftBeforeAgainPossibleToShow < 30 * 60 * 1000;
            Func<Tuple<bool, string>> c0 = () => new Tuple<bool, string>(!isHintWasShownInLast30Min, "Hint was already shown");


            Func<Tuple<bool, string>> c1 = () =>
                new Tuple<bool, string>(!Engine.Instance.Model.UserValidatedBonusCard, "User has already validated bonuscard");

            Func<Tuple<bool, string>> c2 =
                () => new Tuple<bool, string>(!Engine.Instance.Model.IsFeatureActive("remote-validation"), "Remote validation is active");
            Func<Tuple<bool, string>> c3 =
                CreateScreenCondition(ApplicationScreenType.SumInputScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { c0, c1, c2, c3 });
        }

    }
}
