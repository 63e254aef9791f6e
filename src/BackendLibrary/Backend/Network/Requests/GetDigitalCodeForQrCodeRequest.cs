/*
 * Sends a scanned QR string and asks the server for the matching digital code. The string goes
 * into a qr-code element as CDATA, so its characters need no attribute escaping.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class GetDigitalCodeForQrCodeRequest : Request
    {
        private readonly string _qrString;

        public GetDigitalCodeForQrCodeRequest(string qrString) : base("get-digital-code-for-qrcode")
        {
            _qrString = qrString;
        }

        public override void Generate()
        {
            StartRequest();
            Writer.WriteStartElement("qr-code");
            Writer.WriteCData(_qrString);
            Writer.WriteEndElement();
            EndRequest();
        }
    }
}
