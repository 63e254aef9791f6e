/*
 * Builds the register request. It sends the partner id and a fixed android platform, then the
 * language and city already chosen and the device token, each only if present. Last come the
 * application, device identifier and Android identifier elements, written by shared writer
 * helpers.
 */
using System.Globalization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class RegisterRequest : Request
    {
        public RegisterRequest() : base("register")
        {
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteAttributeString("partner-id", Engine.Instance.PersistenceFields.PartnerId.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("platform", "android");
            // Language and city are read from PersistenceFields, not from the Model as in
            // ChangeCityRequest. Zero means not chosen, so the attribute is left out instead of
            // sending a zero id.
            if (Engine.Instance.PersistenceFields.SelectedLanguageId != 0)
            {
                Writer.WriteAttributeString("selected-language-id", Engine.Instance.PersistenceFields.SelectedLanguageId.ToString(CultureInfo.InvariantCulture));
            }
            if (Engine.Instance.PersistenceFields.SelectedCityId != 0)
            {
                Writer.WriteAttributeString("selected-city-id", Engine.Instance.PersistenceFields.SelectedCityId.ToString(CultureInfo.InvariantCulture));
            }
            // Here the device token is an attribute, while SyncRequest sends it as a CDATA
            // element.
            if (!string.IsNullOrEmpty(Engine.Instance.Model.DeviceToken))
            {
                Writer.WriteAttributeString("device-token", Engine.Instance.Model.DeviceToken);
            }
            Writer.WriteApplicationElement();
            Writer.WriteDeviceIdentifiersElement();
            Writer.WriteAndroidIdentifiers(true);
            EndRequest();
        }
    }
}
