/*
 * Checks that QRCodeEncrypterV2 turns a fixed code into a fixed encrypted code and that decrypting
 * it gives back the input.
 */
using BackendLibrary.Backend.Utils;
using Xunit;

namespace LorsaTra.Tests
{
    public class QrCodeTests
    {
        [Fact]
        public void DirectQrCodeRoundTripsThroughTheShiftingTable()
        {
            var encrypted = QRCodeEncrypterV2.Encrypt("3400917");
            Assert.Equal("8666064", encrypted);
            Assert.Equal("3400917", QRCodeEncrypterV2.Decrypt(encrypted));
        }
    }
}
