/*
 * Sends change-language with the model's selected language id as its only attribute, formatted
 * with invariant culture.
 */
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class ChangeLanguageRequest : Request
    {
        public ChangeLanguageRequest() : base("change-language")
        {
        }

        public override void Generate()
        {
            GenerateOneAttributeRequest("language-id", Engine.Instance.Model.SelectedLanguageId);
        }
    }
}
