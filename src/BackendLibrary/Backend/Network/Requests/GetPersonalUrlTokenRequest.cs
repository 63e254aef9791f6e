/*
 * Asks for a personal url token of the type given to the constructor, which is sent unchanged as
 * the token-type attribute.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class GetPersonalUrlTokenRequest : Request
    {
        private readonly string _tokenType;

        public GetPersonalUrlTokenRequest(string tokenType) : base("get-personal-url-token")
        {
            _tokenType = tokenType;
        }

        public override void Generate()
        {
            GenerateOneAttributeRequest("token-type", _tokenType);
        }
    }
}
