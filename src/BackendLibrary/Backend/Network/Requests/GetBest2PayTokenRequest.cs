/*
 * Asks for a Best2Pay token with a request that holds only the common header attributes.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class GetBest2PayTokenRequest : Request
    {
        public GetBest2PayTokenRequest() : base("get-best2pay-token")
        {
        }

        public override void Generate()
        {
            GenerateEmptyRequest();
        }
    }
}
