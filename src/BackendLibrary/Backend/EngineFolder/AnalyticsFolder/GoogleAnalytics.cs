/*
 * Wraps calls to the frontend's Google Analytics tracker: a generic SendEvent, SET_VALUE and page
 * tracking, plus named helpers that pass fixed keys and values to SendEvent. The tracker is looked
 * up on every call, so nothing is sent while the backend or its frontend is missing. Any exception
 * from the tracker is logged as a warning and not passed on.
 */
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.EngineFolder.AnalyticsFolder
{
    /// <summary>События приложения для Google Analytics (через ILpGoogleAnalyticsTracker фронтенда)</summary>
    public class GoogleAnalytics
    {
        private const string PaymentProcessing = "PAYMENT_PROCESSING";
        private const string GiftCertificates = "GIFT_CERTIFICATES";
        private const string Validation = "VALIDATION";

        /// <summary>
        /// Null when LpBackend.Instance or its Frontend is null; the null-conditional calls below
        /// then do nothing.
        /// </summary>
        private static ILpGoogleAnalyticsTracker Tracker => LpBackend.Instance?.Frontend?.GetLpGoogleAnalyticsTracker();

        public void SendEvent(string key, string value, string label = "", int param = 0)
        {
            try
            {
                // A null label is sent as an empty string.
                Tracker?.SendEvent(key, value, label ?? "", param);
            }
            catch (System.Exception ex)
            {
                LpLogger.LOG_W("Cannot send google analytics event " + key + " " + value, ex);
            }
        }

        public void SET_VALUE(AnalyticsOption.AnalyticsValues type, string value)
        {
            try
            {
                // The enum value is sent as its number.
                Tracker?.SetValue((int)type, value);
            }
            catch (System.Exception ex)
            {
                LpLogger.LOG_W("Cannot set google analytics value " + type, ex);
            }
        }

        public void OnScreenNavigatedForGoogleAnalytics(string screen)
        {
            try
            {
                Tracker?.TrackPage(screen);
            }
            catch (System.Exception ex)
            {
                LpLogger.LOG_W("Cannot track google analytics page " + screen, ex);
            }
        }

        /// <summary>
        /// The screen enum's name is the key, "BUTTON_PRESSED" is the value and the button
        /// identifier is the label.
        /// </summary>
        public void BUTTON_PRESSED(ApplicationScreenType screen, string button) { SendEvent(screen.ToString(), "BUTTON_PRESSED", button); }

        /// <summary>
        /// With a null card the label is null, and SendEvent turns it into an empty string.
        /// </summary>
        public void ACTION_BUTTON_PRESSED(AbstractCard card) { SendEvent("CARD", "ACTION_BUTTON_PRESSED", card?.Id.ToString()); }

        public void OPEN_CARD_FROM_PUSH_NOTIFICATION(int cardId) { SendEvent("PUSH", "OPEN_CARD", cardId.ToString()); }

        public void SHOW_DIGITAL_VALIDATION_CODE_BUTTON_PRESSED() { SendEvent(Validation, "SHOW_DIGITAL_CODE_BUTTON_PRESSED"); }

        public void SHOW_QR_VALIDATION_CODE_BUTTON_PRESSED() { SendEvent(Validation, "SHOW_QR_CODE_BUTTON_PRESSED"); }

        public void GIFT_CERTIFICATES_IMAGE_SELECT(string imageId) { SendEvent(GiftCertificates, "IMAGE_SELECT", imageId); }

        public void GIFT_CERTIFICATES_ITEM_SELECT(string itemId) { SendEvent(GiftCertificates, "ITEM_SELECT", itemId); }

        public void GIFT_CERTIFICATES_GO_TO_PAYMENT_CLICKED() { SendEvent(GiftCertificates, "GO_TO_PAYMENT_CLICKED"); }

        public void PAYMENT_PROCESSING_KNOWN_CARD_SELECTED() { SendEvent(PaymentProcessing, "KNOWN_CARD_SELECTED"); }

        public void PAYMENT_PROCESSING_KNOWN_CARD_DELETED() { SendEvent(PaymentProcessing, "KNOWN_CARD_DELETED"); }

        public void PAYMENT_PROCESSING_PAY_WITH_NEW_CARD() { SendEvent(PaymentProcessing, "PAY_WITH_NEW_CARD"); }

        public void PAYMENT_PROCESSING_SUCCESSFUL_PAYMENT() { SendEvent(PaymentProcessing, "SUCCESSFUL_PAYMENT"); }

        public void PAYMENT_PROCESSING_ON_ERROR(string error) { SendEvent(PaymentProcessing, "ERROR", error); }
    }
}
