/*
 * Declares a tracker that sends events, sets values by integer type and records page views, each
 * with a variant taking a separate tracking account string.
 */
namespace BackendLibrary.Backend.BlackboxFolder
{
    public interface ILpGoogleAnalyticsTracker
    {
        /// <summary>
        /// When omitted, label defaults to an empty string and param to zero.
        /// </summary>
        void SendEvent(string key, string value, string label = "", int param = 0);

        void SendEventForPartnerId(string key, string value, string trackingAccount, string label = "", int param = 0);

        void SetValue(int type, string value);

        void SetValueForPartnerId(int type, string value, string trackingAccount);

        void TrackPage(string screen);

        void TrackPageForPartnerId(string screen, string trackingAccount);
    }
}
