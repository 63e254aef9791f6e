/*
 * Builds a get-form request whose single form-id attribute is the id given to the constructor,
 * written by GenerateOneAttributeRequest.
 */
using BackendLibrary.Backend.ModelFolder.Forms;

namespace BackendLibrary.Backend.Network.Requests
{
    public class GetFormRequest : Request
    {
        private int FormId;

        public GetFormRequest(int id) : base("get-form")
        {
            FormId = id;
        }

        public override void Generate()
        {
            GenerateOneAttributeRequest("form-id", FormId);
        }
    }
}
