/*
 * Builds version-5 QR code strings that bundle several pending card uses into one code.
 * GenerateQrCodeDataFields writes a header shared by all uses, then one variable-length record per
 * use, as in the schemes above. GenerateQrCode encrypts the result with QRCodeEncrypterV2 and adds
 * the partner prefix and version digit. If encryption throws, it returns the version digit plus
 * the plain data instead.
 */
using System;
using System.Collections.Generic;
using System.Text;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.Utils.QRCode;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.Utils
{
    /*
     * ---Partner identity scheme---
     * Parameter    |   Symbol Count
     * version      |   1
     * partnerId    |   6
     * serverId     |   1
     * publicId     |   9
     * multiplierId |   1
     * timestamp    |   13
     * uses count   |   2
     */
    /*
     * ---Use identity scheme---
     * Parameter        |   Symbol Count |
     * card type        |   1            |
     * card id length   |   0-9          |
     * card id          |   0+           |
     * amount length    |   0-9          |
     * amount           |   0+           |
     * discount length  |   0-9          |
     * discount         |   0+           |
     * points spent len |   0-9          |
     * points spent     |   0+           |
     */
    public class QRCodeGeneratorV5 : QRCodeGenerator
    {
        private const int VERSION = 5;

        public static string GenerateQrCode(List<Pending> uses, int multiplier, long timestamp)
        {
            var data = GenerateQrCodeDataFields(uses, multiplier, timestamp);

            try
            {
                var encryptedData = QRCodeEncrypterV2.Encrypt(data);
                return Engine.Instance.Model.PartnerInfo.QrCodePrefix + VERSION + encryptedData;
            }
            catch (Exception ex)
            {
                LpLogger.LOG_E("Can't encrypt QRcode: " + ex);
                return VERSION + data;
            }
        }

        private static string GenerateQrCodeDataFields(List<Pending> uses, int multiplier, long timestamp)
        {
            // A null or empty list shows the unavailable-function message and yields "", which
            // GenerateQrCode still encrypts and prefixes like any other payload.
            if (uses == null || uses.Count == 0)
            {
                LpLogger.LOG_W("No uses in uses list");
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                return "";
            }
            var builder = new StringBuilder();
            builder.Append(ToFixedLengthString(Engine.Instance.PersistenceFields.PartnerId, 6));
            // Only the first use supplies ServerId, so every use in one code is written under that
            // server.
            var use = uses[0];
            builder.Append(ToFixedLengthString(use.ValidationInfo.ServerId, 1));
            builder.Append(ToFixedLengthString(Engine.Instance.Model.PublicId, 9));
            var multiplierId = GetMultiplierId(multiplier);
            builder.Append(ToFixedLengthString(multiplierId, 1));
            // The caller's timestamp is written as decimal digits, left-padded to 13.
            builder.Append(ToFixedLengthString(timestamp.ToString(), 13));
            builder.Append(ToFixedLengthString(uses.Count, 2));
            foreach (var oneUse in uses)
            {
                var cardType = GetCardType(oneUse);
                builder.Append(ToFixedLengthString(cardType, 1));
                AppendDynamicLengthValue(builder, oneUse.CardId);
                // Present uses carry only type and card id. Bonus uses add amount, discount uses
                // add amount and discount, and pay-with-points uses add amount and points spent.
                // For example, a bonus use with card 12 and amount 350 becomes "1", "212", "3350".
                switch (cardType)
                {
                    case BONUS_CARD:
                        AppendDynamicLengthValue(builder, oneUse.Amount);
                        break;
                    case DISCOUNT_CARD:
                        AppendDynamicLengthValue(builder, oneUse.Amount);
                        AppendDynamicLengthValue(builder, oneUse.Discount);
                        break;
                    case PAY_WITH_POINTS:
                        AppendDynamicLengthValue(builder, oneUse.Amount);
                        AppendDynamicLengthValue(builder, oneUse.PointsSpent);
                        break;
                }
            }
            return builder.ToString();
        }
    }
}
