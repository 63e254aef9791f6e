using System;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class ExitPresentValidationHint : HintMessage
    {
        public ExitPresentValidationHint() : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint1 => hint1.Type == HintType.MainScreenDoNotForgetBonusCard))
        {
        }

        public override void SetupConditions()
        {
            int maxTimeAfterLaftBCValidationToSkipHint = 180 * 60 * 1000;

            Func<Tuple<bool, string>> c0 = () => new Tuple<bool, string>(
                Engine.Instance.Model.BonusCard != null, "No bonuscard was found");

            Func<Tuple<bool, string>> c1 = () => new Tuple<bool, string>(LpDateTime.DateTimeTotalMillis(LpDateTime.Now) -
                                                                         Engine.Instance.Model.BonusCardValidationScreenShownTimestamp > maxTimeAfterLaftBCValidationToSkipHint, "Hint is not actual any more");


            Func<Tuple<bool, string>> c3 = () => new Tuple<bool, string>(
                !Engine.Instance.Model.IsFeatureActive("hide_points_everywhere"), "Points are not available");
            Func<Tuple<bool, string>> c4 = () => new Tuple<bool, string>(
                !Engine.Instance.Model.IsFeatureActive("remote-validation"), "Remote validation is active");

            Func<Tuple<bool, string>> exit = CreateScreenCondition(ApplicationScreenType.MainScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { c0,  c1, c3, c4, exit });
        }

    }
}
