/*
 * Checks what the client library writes into its sync and promo-code requests, and that its
 * string, number and byte encryption round-trips. It also checks that the model survives a save to
 * the encrypted cache and a load, and lays out the data inside a present's QR code. ModelWithAUse
 * resets the test app and builds the shared starting model: one section, one shown present and one
 * pending use of it. The request tests parse what GenerateRequestAndCatchExceptions returns, as
 * XML.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Utils;
using BackendLibrary.CacheFolder;
using Xunit;
using PartnerInfoData = BackendLibrary.Backend.ModelFolder.PartnerInfo.PartnerInfo;

namespace LorsaTra.Tests
{
    /// <summary>What the client writes to the server, the app's encryption, and the validation QR code.</summary>
    public class RequestAndCryptoTests : AppTest
    {
        /// <summary>
        /// Card 11's validation info (601, 900, 7) is used both on the card and on its pending use,
        /// whose client timestamp is 777 and QR text is "QR-11".
        /// </summary>
        static Model ModelWithAUse()
        {
            var model = TestApp.Reset();
            model.ClientId = "client-1";
            model.PublicId = 77;
            model.SetPointsAmount(150);
            model.Sections.Add(new ParentSection(1, 10, "Main", 3, "", 2));
            model.AddCardToShown(new Present(11, 4, "Coffee", "", "", 1, new ValidationInformation(601, 900, 7), 100, 1, 0,
                                             true, "", "", "", "p11", false, -1, true));
            model.Pendings.Add(Pending.CreatePresentPending(11, new ValidationInformation(601, 900, 7), 777, "QR-11"));
            return model;
        }

        [Fact]
        public void SyncRequestCarriesEnvelopeKnownCardsUsesAndWhatChanged()
        {
            var model = ModelWithAUse();
            model.EnteredPromoCode = 1234;
            model.IsSubscriptionToPushChanged = true;
            model.SubscriptionToPush = false;

            // The request is built from the current engine model, which ModelWithAUse has just
            // filled.
            var root = XElement.Parse(new SyncRequest().GenerateRequestAndCatchExceptions());

            Assert.Equal("request", root.Name.LocalName);
            Assert.Equal("sync", (string)root.Attribute("type"));
            Assert.Equal("9", (string)root.Attribute("protocol-version"));
            Assert.Equal("client-1", (string)root.Attribute("client-id"));
            // The client timestamp must lie within 60000 ms of now, because it is taken when the
            // request is built.
            Assert.True(Math.Abs((long)root.Attribute("current-client-timestamp") - LpDateTime.DateTimeTotalMillis(LpDateTime.Now)) < 60000);
            Assert.Equal("77", (string)root.Attribute("public-id"));
            Assert.Equal("150", (string)root.Attribute("points-amount"));
            Assert.Equal("42", (string)root.Element("application").Attribute("build"));
            Assert.Equal("11", (string)root.Element("coupons").Elements().Single().Attribute("card-id"));
            Assert.Equal("3", (string)root.Element("sections").Element("section").Attribute("version"));
            var use = root.Element("uses").Elements("use").Single();
            Assert.Equal("present", (string)use.Attribute("type"));
            Assert.Equal("777", (string)use.Attribute("client-timestamp"));
            Assert.Equal("601", (string)use.Attribute("client-coupon-id"));
            Assert.Equal("QR-11", use.Element("qr-code").Value);
            Assert.Equal("1234", (string)root.Element("promo-code").Attribute("value"));
            Assert.Equal("false", (string)root.Element("subscription-to-push").Attribute("value"));

            // Once the promo code is cleared and the push flag is reset, both optional elements
            // must be left out of the next request.
            model.ClearPromoCode();
            model.IsSubscriptionToPushChanged = false;
            root = XElement.Parse(new SyncRequest().GenerateRequestAndCatchExceptions());
            Assert.Null(root.Element("promo-code"));
            Assert.Null(root.Element("subscription-to-push"));
        }

        [Fact]
        public void CheckPromoCodeRequestCarriesTheEnteredCode()
        {
            var model = TestApp.Reset();
            model.EnteredPromoCode = 5678;
            var root = XElement.Parse(new CheckPromoCodeRequest().GenerateRequestAndCatchExceptions());
            Assert.Equal("check-promo-code", (string)root.Attribute("type"));
            Assert.Equal("5678", (string)root.Attribute("promo-code"));
        }

        [Fact]
        public void CryptoRoundTripsStringsAndNumbersAndRefusesBrokenData()
        {
            const string text = "Привет, LorsaTra! <xml/> 100%";
            var encrypted = text.LpEncryptString();
            // The ciphertext must not contain the plain text.
            Assert.DoesNotContain("LorsaTra", encrypted);
            Assert.Equal(text, encrypted.LpDecryptString());
            // An empty string also round-trips.
            Assert.Equal("", "".LpEncryptString().LpDecryptString());
            // Zero, negative and int.MaxValue values must all come back unchanged.
            foreach (var value in new[] { 0, 150, -42, int.MaxValue })
                Assert.Equal(value, Crypto.LpDecryptInt(Crypto.LpEncryptInt(value)));
            // A null input decrypts to 0 rather than throwing.
            Assert.Equal(0, Crypto.LpDecryptInt(null));
            // Eight bytes that were never encrypted must make decryption throw a
            // CryptographicException or a type derived from it.
            Assert.ThrowsAny<CryptographicException>(() => Crypto.LpDecryptBytes(new byte[8]));
        }

        [Fact]
        public void ModelSurvivesTheEncryptedCache()
        {
            ModelWithAUse();
            ModelCache.SaveModel();
            // Replacing the engine model with an empty one means every value read after loading
            // must come from the cache.
            Engine.Instance.Model = new Model();

            Assert.True(ModelCache.LoadModel());
            var model = Engine.Instance.Model;
            Assert.Equal(150, model.GetPointsAmount());
            Assert.Equal(100, ((Present)model.GetCard(11)).GetPrice());
            Assert.Equal(777, model.Pendings.Single().UseTimestamp);
            Assert.Equal(new[] { 1 }, model.SortedSections.Select(s => s.Id));
        }

        [Fact]
        public void PresentQrCodeCarriesTheCardAndItsValidationCode()
        {
            var model = TestApp.Reset();
            model.PublicId = 77;
            model.PartnerInfo = new PartnerInfoData { QrCodePrefix = "LP" };
            // The partner id goes into the QR data padded to six digits, as "002290".
            Engine.Instance.PersistenceFields.PartnerId = 2290;

            var qr = QRCodeGeneratorV4.GeneratePresentCardQrcodeString(11, new ValidationInformation(601, 900, 7));

            // The code is the partner's QR prefix "LP" followed by "4"; only what follows those
            // three characters is encrypted.
            Assert.StartsWith("LP4", qr);
            // Traced: public id 77 becomes "000000077", card id 11 is written as its length 2 and
            // then "11", and client coupon id 601 becomes "0000000601".
            var data = QRCodeEncrypterV2.Decrypt(qr.Substring(3));
            // type, partner (6), server (1), public id (9), card id length + id, client coupon id (10), amount, discount, multiplier
            Assert.StartsWith("3" + "002290" + "7" + "000000077" + "2" + "11" + "0000000601" + "0" + "0", data);
        }
    }
}
