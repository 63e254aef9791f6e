/*
 * Builds version-4 QR code strings, each describing a single card use. The public methods fix the
 * card type and fill unused numeric fields with 0. GenerateQrCodeDataFields lays the fields out as
 * a digit string, and GenerateQrCode encrypts that string with QRCodeEncrypterV2 and puts the
 * partner's QR prefix and the version digit in front.
 */
using System;
using System.Text;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Utils.QRCode;
using BackendLibrary.LogFolder;
using ZXing.Common;

namespace BackendLibrary.Backend.Utils
{
    public class QRCodeGeneratorV4 : QRCodeGenerator
    {
        private const int VERSION = 4;

        public static string GenerateBonusCardQrcodeString(int cardId, int amount, int multiplier,
            ValidationInformation validationInformation)
        {
            var cardType = BONUS_CARD;
            // Bonus uses pass 0 as discountOrPts, which encodes as the bare length digit "0".
            return GenerateQrCode(cardType, cardId, validationInformation, amount, 0, multiplier);
        }

        public static string GenerateDiscountCardQrcodeString(int cardId, int discount,
            ValidationInformation validationInformation)
        {
            var cardType = DISCOUNT_CARD;
            return GenerateQrCode(cardType, cardId, validationInformation, 0, discount, 0);
        }

        public static string GeneratePresentCardQrcodeString(int cardId, ValidationInformation validationInformation)
        {
            var cardType = PRESENT;
            return GenerateQrCode(cardType, cardId, validationInformation, 0, 0, 0);
        }

        public static string GeneratePayWithPointsQrcodeString(int cardId, int amount, int pointsToSpend,
            int multiplier, ValidationInformation validationInformation)
        {
            var cardType = PAY_WITH_POINTS;
            return GenerateQrCode(cardType, cardId, validationInformation, amount, pointsToSpend, multiplier);
        }

        private static string GenerateQrCode(int cardType, int cardId,
            ValidationInformation validationInformation, int amount, int discountOrPts, int multiplier)
        {
            var data = GenerateQrCodeDataFields(cardType, cardId, validationInformation, amount, discountOrPts,
                multiplier);

            try
            {
                var encryptedData = QRCodeEncrypterV2.Encrypt(data);
                return Engine.Instance.Model.PartnerInfo.QrCodePrefix + VERSION + encryptedData;
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Can't encrypt QRcode: " + ex);
                // If encryption throws, the plain digit string is returned after the version digit
                // only, with no partner prefix.
                return VERSION + data;
            }
        }

        private static string GenerateQrCodeDataFields(int cardType, int cardId,
            ValidationInformation validationInformation, int amount, int discountOrPts, int multiplier)
        {
            StringBuilder builder = new StringBuilder();
            // Layout: type (1), PartnerId (6), ServerId (1), PublicId (9), card id with its length
            // digit, ClientCouponId (10), then amount and discount-or-points each with a length
            // digit, multiplier code (1) and the shortened timestamp. For example, type 1, partner
            // 42 and card 7 start "1000042", followed by the server and public ids, then "17".
            builder.Append(ToFixedLengthString(cardType, 1));
            builder.Append(ToFixedLengthString(Engine.Instance.PersistenceFields.PartnerId, 6));
            builder.Append(ToFixedLengthString(validationInformation.ServerId, 1));
            builder.Append(ToFixedLengthString(Engine.Instance.Model.PublicId, 9));
            var cardIdLength = GetLength(cardId);
            builder.Append(ToFixedLengthString(cardIdLength, 1));
            if (cardIdLength > 0)
            {
                builder.Append(cardId);
            }
            builder.Append(ToFixedLengthString(validationInformation.ClientCouponId,
                10));
            var amountLength = GetLength(amount);
            builder.Append(ToFixedLengthString(amountLength, 1));
            if (amountLength > 0)
            {
                builder.Append(amount);
            }
            var discountLength = GetLength(discountOrPts);
            builder.Append(ToFixedLengthString(discountLength, 1));
            if (discountLength > 0)
            {
                builder.Append(discountOrPts);
            }
            // Multipliers other than 0, 1 and 100 are encoded as code 0.
            var multiplierId = GetMultiplierId(multiplier);
            builder.Append(ToFixedLengthString(multiplierId, 1));
            // Dropping the last five digits of the server-time millisecond count divides it by
            // 100000, so the timestamp has 100-second resolution.
            var currentTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow).ToString();
            builder.Append(currentTimestamp.Substring(0, currentTimestamp.Length - 5));
            return builder.ToString();
        }
    }
}
