namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>&lt;response type="change-language"/&gt;: nothing is read from it</summary>
    public class ChangeLanguageResponse : Response
    {
        public ChangeLanguageResponse(string response)
            : base(response)
        {
        }

        /// <summary>
        /// Empty: no field of this response is read.
        /// </summary>
        public override void Parse()
        {
        }
    }
}
