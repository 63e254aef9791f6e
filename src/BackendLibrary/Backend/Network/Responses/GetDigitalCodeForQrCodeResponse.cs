/*
 * Reads the digital code that replaces a QR code from the root's code attribute. It is kept as a
 * string so leading zeros survive, and it is null if absent.
 */
using BackendLibrary.Backend.Network.ResponseParser;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>&lt;response type="get-digital-code-for-qrcode" code="digits"/&gt;</summary>
    public class GetDigitalCodeForQrCodeResponse : Response
    {
        public string Code { get; set; }

        public GetDigitalCodeForQrCodeResponse(string response)
            : base(response)
        {
        }

        public override void Parse()
        {
            Code = RootElement.GetAttributeValue("code");
        }
    }
}
