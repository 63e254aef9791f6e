/*
 * Builds the "sms-verification" request body. After StartRequest it writes the model's PublicId as
 * a "public-id" attribute and the phone as CDATA in a "phone" element. The entered code goes in
 * the "value" attribute of an empty "sms-code" element, before EndRequest closes the request.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Network.Requests;

namespace BackendLibrary.Backend.ExternalIntegration.SmsVerification
{
    internal class SmsVerificationRequest : Request
    {
        private readonly string _phone;
        private readonly string _smsCode;

        public SmsVerificationRequest(string phone, string smsCode) : base("sms-verification")
        {
            _phone = phone;
            _smsCode = smsCode;
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteAttributeString("public-id", Engine.Instance.Model.PublicId.ToString());
            Writer.WriteStartElement("phone");
            Writer.WriteCData(_phone);
            Writer.WriteEndElement();

            Writer.WriteStartElement("sms-code");
            Writer.WriteAttributeString("value", _smsCode);
            Writer.WriteEndElement();
            EndRequest();
        }
    }
}
