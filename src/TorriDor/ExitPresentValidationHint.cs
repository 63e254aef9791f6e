/*
 * Defines the main-screen hint of type MainScreenDoNotForgetBonusCard. It needs a bonus card and a
 * bonus card validation screen last shown more than three hours ago. Both the
 * hide_points_everywhere and remote-validation features must be inactive, and the main screen must
 * be current. Every check is a lambda, so each one reads the model whenever the conditions are
 * evaluated.
 */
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
        public ExitPresentValidationHint() : base(Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(hint => hint.Type == HintType.MainScreenDoNotForgetBonusCard))
        {
        }

        public override void SetupConditions()
        {
            // 180 minutes in milliseconds, that is 10,800,000.
            int maxTimeAfterLaftBCValidationToSkipHint = 180 * 60 * 1000;

            Func<Tuple<bool, string>> hasBonusCard = () => new Tuple<bool, string>(
                Engine.Instance.Model.BonusCard != null, "No bonuscard was found");

            // Passes only when strictly more than three hours have passed, so at exactly
            // 10,800,000 ms it still fails. The clock is read inside the lambda, so each check
            // uses the current time.
            Func<Tuple<bool, string>> validationNotRecent = () => new Tuple<bool, string>(LpDateTime.DateTimeTotalMillis(LpDateTime.Now) -
                                                                         Engine.Instance.Model.BonusCardValidationScreenShownTimestamp > maxTimeAfterLaftBCValidationToSkipHint, "Hint is not actual any more");


            Func<Tuple<bool, string>> pointsAvailable = () => new Tuple<bool, string>(
                !Engine.Instance.Model.IsFeatureActive("hide_points_everywhere"), "Points are not available");
            Func<Tuple<bool, string>> remoteValidationInactive = () => new Tuple<bool, string>(
                !Engine.Instance.Model.IsFeatureActive("remote-validation"), "Remote validation is active");

            Func<Tuple<bool, string>> onMainScreen = CreateScreenCondition(ApplicationScreenType.MainScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { hasBonusCard,  validationNotRecent, pointsAvailable, remoteValidationInactive, onMainScreen });
        }

    }
}
