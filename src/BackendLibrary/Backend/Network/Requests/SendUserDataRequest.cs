/*
 * Sends the user's personal data: the model's public id and the answers to the partner info
 * questions. PartnerInfo must be set, because a null one throws and generation returns null.
 */
using System.Globalization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class SendUserDataRequest : Request
    {
        public SendUserDataRequest() : base("send-user-data")
        {
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteAttributeString("public-id", Engine.Instance.Model.PublicId.ToString(CultureInfo.InvariantCulture));
            Writer.WriteQuestions(Engine.Instance.Model.PartnerInfo.Questions);
            EndRequest();
        }
    }
}
