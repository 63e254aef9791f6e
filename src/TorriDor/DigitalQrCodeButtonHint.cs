/*
 * Shows a hint only while the bonus card validation screen is open and only while the model does
 * not yet mark the digital code hint as shown.
 */
using System;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;

namespace TorriDor
{
    /// <summary>Подсказка про кнопку цифрового кода на экране валидации бонусной карты</summary>
    public class DigitalQrCodeButtonHint : HintMessage
    {
        public DigitalQrCodeButtonHint() : base(Hint.GetHintByType(HintType.DigitalQrCodeButtonHint))
        {
        }

        public override void SetupConditions()
        {
            // Each condition returns whether it passes plus the reason text for when it fails;
            // this one fails once WasDigitalCodeHintShown is set.
            Func<Tuple<bool, string>> notShownYet = () => new Tuple<bool, string>(!Engine.Instance.Model.WasDigitalCodeHintShown, "Hint was already shown");
            Func<Tuple<bool, string>> onBonusCardValidationScreen = CreateScreenCondition(ApplicationScreenType.BonusCardValidationScreen);
            SetExtraConditionsToCheckIfMessageCanBeShown(new[] { notShownYet, onBonusCardValidationScreen });
        }
    }
}
