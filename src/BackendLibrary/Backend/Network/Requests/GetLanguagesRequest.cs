/*
 * Asks for the language list with a request that has only the common header.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class GetLanguagesRequest : Request
    {
        public GetLanguagesRequest() : base("get-languages")
        {
        }

        public override void Generate()
        {
            GenerateEmptyRequest();
        }
    }
}
