/*
 * Builds the "sms-code-request" request body. After StartRequest it writes the model's PublicId as
 * a "public-id" attribute. It then puts the phone as CDATA inside a "phone" element, and
 * EndRequest closes the request.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Network.Requests;

namespace BackendLibrary.Backend.ExternalIntegration.SmsCodeRequest
{
    internal class SmsCodeRequestRequest : Request
    {
        private readonly string _phone;

        public SmsCodeRequestRequest(string phone) : base("sms-code-request")
        {
            _phone = phone;
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteAttributeString("public-id", Engine.Instance.Model.PublicId.ToString());
            Writer.WriteStartElement("phone");
            Writer.WriteCData(_phone);
            Writer.WriteEndElement();
            EndRequest();
        }
    }
}
