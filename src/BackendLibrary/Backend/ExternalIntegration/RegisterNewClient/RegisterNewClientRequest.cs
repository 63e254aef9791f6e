/*
 * Builds the "register-new-client" request body between StartRequest and EndRequest. It first
 * writes the model's PublicId as a "public-id" attribute. It then writes phone, name and surname
 * in that order, each as its own element holding the value in CDATA.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Network.Requests;

namespace BackendLibrary.Backend.ExternalIntegration.RegisterNewClient
{
    public class RegisterNewClientRequest : Request
    {
        private readonly string _phone;
        private readonly string _name;
        private readonly string _surname;

        public RegisterNewClientRequest(string phone, string name, string surname) : base("register-new-client")
        {
            _phone = phone;
            _name = name;
            _surname = surname;
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteAttributeString("public-id", Engine.Instance.Model.PublicId.ToString());
            Writer.WriteStartElement("phone");
            Writer.WriteCData(_phone);
            Writer.WriteEndElement();
            Writer.WriteStartElement("name");
            Writer.WriteCData(_name);
            Writer.WriteEndElement();
            Writer.WriteStartElement("surname");
            Writer.WriteCData(_surname);
            Writer.WriteEndElement();
            EndRequest();
        }
    }
}
