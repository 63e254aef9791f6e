/*
 * A key and value pair attached to analytics entries, plus shared key names and the ids of values
 * set through SET_VALUE.
 */
namespace BackendLibrary.Backend.Blackbox
{
    /// <summary>Параметр события аналитики (ключ - значение)</summary>
    public class AnalyticsOption
    {
        public const string ButtonText = "button_text";
        public const string CardId = "card_id";

        /// <summary>Значения, которые задаются один раз на сессию (SET_VALUE)</summary>
        public enum AnalyticsValues
        {
            /// <summary>
            /// GoogleAnalytics.SET_VALUE sends these numbers cast to int, so renumbering them
            /// changes what the tracker receives.
            /// </summary>
            PublicClientId = 1,
            PartnerId = 2
        }

        public string Key { get; private set; }
        public object Value { get; private set; }

        public AnalyticsOption(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public override string ToString()
        {
            // Example: key "card_id" with value 5 gives "card_id=5", and a null value gives
            // "card_id=".
            return Key + "=" + Value;
        }
    }
}
