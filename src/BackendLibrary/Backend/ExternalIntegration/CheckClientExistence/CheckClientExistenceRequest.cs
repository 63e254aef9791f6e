/*
 * Builds the "check-client-existence" request body. After StartRequest it writes the model's
 * PublicId as a "public-id" attribute. It then puts the phone number as CDATA inside a "phone"
 * element, and EndRequest closes the request.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Network.Requests;

namespace BackendLibrary.Backend.ExternalIntegration.CheckClientExistence
{
    public class CheckClientExistenceRequest : Request
    {
        private readonly string _phone;

        public CheckClientExistenceRequest(string phone) : base("check-client-existence")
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
