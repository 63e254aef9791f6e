/*
 * Builds a get-bills request with the current public id and the given card id.
 */
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class GetBillsRequest : Request
    {
        private readonly int _id;

        public GetBillsRequest(int id) : base("get-bills")
        {
            _id = id;
        }

        public override void Generate()
        {
            StartRequest();

            // PublicId is read from the Engine singleton when Generate runs, not when the request
            // is constructed.
            Writer.WriteAttributeString("public-id", Engine.Instance.Model.PublicId.ToString());
            Writer.WriteAttributeString("card-id", _id.ToString());

            EndRequest();
        }
    }
}
