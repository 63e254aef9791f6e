/*
 * Parses the promo-code check answer into a result code, a result text that is never null, and an
 * optional phone confirmation.
 */
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// &lt;response type="check-promo-code" result="accepted|retry|rejected"&gt;&lt;result-text&gt;CDATA&lt;/result-text&gt;
    /// &lt;phone-confirmation .../&gt;?&lt;/response&gt;
    /// </summary>
    public class CheckPromoCodeResponse : Response
    {
        public string Result { get; set; }
        public string ResultText { get; set; }
        public PhoneConfirmation PhoneConfirmation { get; set; }

        public CheckPromoCodeResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Result = RootElement.GetAttributeValue("result");
            // A missing result-text becomes an empty string, so callers can show it without a null
            // check.
            ResultText = RootElement.GetCData("result-text") ?? "";
            // Contains guards the nested parse and leaves PhoneConfirmation null when no
            // confirmation element is sent.
            PhoneConfirmation = RootElement.Contains("phone-confirmation") ? RootElement.GetElement("phone-confirmation").ParsePhoneConfirmation() : null;
        }
    }
}
