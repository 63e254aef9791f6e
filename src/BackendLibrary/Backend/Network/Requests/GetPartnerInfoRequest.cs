/*
 * Asks for the partner info with a request that has only the common header.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class GetPartnerInfoRequest : Request
    {
        public GetPartnerInfoRequest() : base("get-partner-info")
        {
        }

        public override void Generate()
        {
            GenerateEmptyRequest();
        }
    }
}
