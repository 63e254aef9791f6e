/*
 * Base class for hints: wraps a partner Hint as a message whose header is the hint header and
 * whose positive button is a do-nothing Continue. Subclasses add their show conditions in
 * SetupConditions, which the constructor calls only when a hint of their type exists. When the
 * frontend message is built, OnStartShowingHint logs analytics and records the showing. It writes
 * static flags or model timestamps that the subclasses' conditions later read, then schedules a
 * model save.
 */
using System;
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.AnalyticsFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public abstract class HintMessage : Message
    {
        public static bool OLOLO_HINTS_DEBUG_MODE_SHOW_ALWAYS = false;

        public Hint Hint
        {
            get;
            set;
        }

        /// <summary>
        /// Hint is null when the partner has no hint of the subclass's type; the header is then
        /// null and no conditions are added.
        /// </summary>
        public HintMessage(Hint hint) : base(hint?.Header, null, -1, 0)
        {
            Hint = hint;
            SetPositiveButton(I18N.CONTINUE, () => { });
            if (Hint != null)
                SetupConditions();
        }

        public override bool RemoveFromQueueWhenConditionsFailed => true;

        public abstract void SetupConditions();
        /// <summary>
        /// Records the hint as shown at the moment its frontend message is built, not when the user
        /// presses Continue.
        /// </summary>
        public override IMessage InitFrontendMessage()
        {
            IMessage message = LpBackend.Instance.Frontend.CreateHintMessage(this);
            OnStartShowingHint(Hint.Type);
            return message;
        }
        /// <summary>
        /// Session flags held in static fields, so all hint instances share them. They start false,
        /// and OnStartShowingHint sets some of them.
        /// </summary>
        public static bool WasBonusCardOnMainScreenShown = false;
        public static bool WasFirstPresentOnMainScreenShown = false;
        public static bool WasPointsHintOnPresentScreenShown = false;
        public static bool WasDigitalCodeHintShown = false;

        public void OnStartShowingHint(HintType type)
        {
            Engine.Instance.Analytics.HINT_OPENED(Hint.Type);
            switch (type)
            {
                case HintType.MainScreenBonusCard:
                    Engine.Instance.Model.HintBonusCardOnMainScreenShownTimestamp =
                        LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
                    WasBonusCardOnMainScreenShown = true;
                    break;
                case HintType.MainScreenFirstPresent:
                    WasFirstPresentOnMainScreenShown = true;
                    break;
                case HintType.PresentScreenPoints:
                    WasPointsHintOnPresentScreenShown = true;
                    break;
                case HintType.PresentScreenHowToGetPresent:
                    Engine.Instance.Model.HintGetPresentComixShownTimestamp =
                        LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
                    break;
                case HintType.SumScreenHowToUseBonusCard:
                    Engine.Instance.Model.HintUseBonusCardComixShownTimestamp =
                        LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
                    break;
                // Replaces the first stored hint of this type with this instance, then sets the
                // model flag. If this instance is the stored one, it is removed and appended
                // again.
                case HintType.DigitalQrCodeButtonHint:
                    Hint oldHint =
                        Engine.Instance.Model.PartnerInfo.Hints.FirstOrDefault(
                            hint => hint.Type == HintType.DigitalQrCodeButtonHint);
                    if (oldHint != null)
                        Engine.Instance.Model.PartnerInfo.Hints.Remove(oldHint);
                    Engine.Instance.Model.PartnerInfo.Hints.Add(Hint);
                    Engine.Instance.Model.WasDigitalCodeHintShown = true;
                    break;
            }

            Engine.ScheduleSaveModelImmediately();
        }
    }
}
