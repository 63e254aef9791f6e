/*
 * Asks for the interface texts of the selected language. It sends the model's language id and the
 * version of the texts the client already holds, both as invariant-culture numbers.
 */
using System.Globalization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class GetI18NRequest : Request
    {
        public GetI18NRequest() : base("get-i18n")
        {
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteAttributeString("language-id", Engine.Instance.Model.SelectedLanguageId.ToString(CultureInfo.InvariantCulture));
            Writer.WriteAttributeString("texts-version", Engine.Instance.Model.TextsVersion.ToString(CultureInfo.InvariantCulture));
            EndRequest();
        }
    }
}
