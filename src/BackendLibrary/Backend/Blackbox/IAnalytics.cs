/*
 * Declares the analytics events the app can report: application lifecycle, card actions, phone and
 * URL clicks, button presses tied to a screen, hint opening and closing, free-form events and
 * integer values. Button and custom events take a params array of AnalyticsOption, so callers may
 * pass zero or more options.
 */
namespace BackendLibrary.Backend.Blackbox
{
    public interface IAnalytics
    {
        //Application events
        void APPLICATION_OPENED();
        void APPLICATION_CLOSED();
        void APPLICATION_PAUSED();
        void APPLICATION_RESUMED();

        //card stuff
        void CARD_OPENED(Backend.ModelFolder.AbstractCard card);
        void OFFER_SHARE_BUTTON_PRESSED(Backend.ModelFolder.AbstractCard card);
        void CARD_OFFER_DETAILS_OPENED(Backend.ModelFolder.AbstractCard card);
        void CARD_OFFER_DETAILS_CLOSED(Backend.ModelFolder.AbstractCard card);
        void CARD_VALIDATED(Backend.ModelFolder.AbstractCard card);

        // call phone and open url
        void CALL_PHONE_CLICKED(int cardId, int phoneId);
        void OPEN_URL_CLICKED(int cardId, int urlId);

        // just a simple event
        void BUTTON_PRESSED(ApplicationScreenType screen, string i18NIdentifier, params AnalyticsOption[] options);

        // hints associated with screen
        void HINT_OPENED(Backend.ModelFolder.HintType hint);
        void HINT_CLOSED(Backend.ModelFolder.HintType hint);

        void CUSTOM_EVENT(string eventKey, params AnalyticsOption[] options);

        /// <summary>
        /// The value kind is an enum nested inside AnalyticsOption, and the value is always an int.
        /// </summary>
        void SET_VALUE(AnalyticsOption.AnalyticsValues type, int value);
    }

}
