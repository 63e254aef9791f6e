/*
 * Shared helpers for the versioned QR code generators. They provide card-type and multiplier codes
 * and the digit-length and zero-padding helpers that build fixed-width numeric fields.
 * GenerateQrCodeBits encodes a finished string into a 300 by 300 ZXing QR bit matrix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;
using ZXing.QrCode.Internal;

namespace BackendLibrary.Backend.Utils.QRCode
{
    public abstract class QRCodeGenerator
    {
        private const int DefaultMarginQrCode = 2;

        /// <summary>
        /// These single-digit card type codes are written at the start of each use record, and
        /// GetCardType maps Pending types onto them.
        /// </summary>
        public const int BONUS_CARD = 1;
        public const int DISCOUNT_CARD = 2;
        public const int PRESENT = 3;
        public const int PAY_WITH_POINTS = 4;

        public static int GetCardType(Pending use)
        {
            switch (use.PendingType)
            {
                case PendingType.BonusCard:
                    return BONUS_CARD;
                case PendingType.DiscountCard:
                    return DISCOUNT_CARD;
                case PendingType.Present:
                    return PRESENT;
                case PendingType.PayWithPointsCard:
                    return PAY_WITH_POINTS;
                default:
                    // Any other PendingType throws, so unsupported uses must not reach the
                    // generators.
                    throw new ArgumentException("Invalid card type in use");
            }
        }

        /// <summary>
        /// Only multipliers 0, 1 and 100 have codes (0, 1 and 2). Any other value is logged and
        /// encoded as 0, the same as multiplier 0.
        /// </summary>
        public static int GetMultiplierId(int multiplier)
        {
            switch (multiplier)
            {
                case 0:
                    return 0;
                case 1:
                    return 1;
                case 100:
                    return 2;
                default:
                    LpLogger.LOG_E("Unsupported multiplier: " + multiplier);
                    return 0;
            }
        }

        /// <summary>
        /// Counts decimal digits, except that 0 has length 0 so its digits can be left out; 350
        /// gives 3.
        /// </summary>
        public static int GetLength(int value)
        {
            return value == 0 ? 0 : value.ToString().Length;
        }

        /// <summary>
        /// Left-pads with '0' and never truncates: ("42", 6) gives "000042", and a longer value
        /// comes back unchanged.
        /// </summary>
        public static string ToFixedLengthString(string value, int length)
        {
            while (value.Length < length)
            {
                value = '0' + value;
            }
            return value;
        }

        public static string ToFixedLengthString(int value, int length)
        {
            var valueToConvert = value.ToString();
            while (valueToConvert.Length < length)
            {
                valueToConvert = '0' + valueToConvert;
            }
            return valueToConvert;
        }

        public static BitMatrix GenerateQrCodeBits(string qrString, int margin = DefaultMarginQrCode)
        {
            // Strings under 60 characters get error correction level M, and longer ones get the
            // lower level L, which leaves more room for data.
            var ecLevel = qrString.Length < 60 ? ErrorCorrectionLevel.M : ErrorCorrectionLevel.L;
            var hints = new Dictionary<EncodeHintType, object>
            {
                {EncodeHintType.CHARACTER_SET, "ISO-8859-1"},
                {EncodeHintType.MARGIN, margin},
                {EncodeHintType.ERROR_CORRECTION, ecLevel},
            };
            var writer = new QRCodeWriter();
            return writer.encode(qrString, BarcodeFormat.QR_CODE, 300, 300, hints);
        }

        /// <summary>
        /// Writes a one-digit length followed by the digits, so 12345 becomes "512345" and 0
        /// becomes just "0".
        /// </summary>
        public static void AppendDynamicLengthValue(StringBuilder sb, int value)
        {
            var length = QRCodeGenerator.GetLength(value);
            sb.Append(QRCodeGenerator.ToFixedLengthString(length, 1));
            if (length > 0)
            {
                sb.Append(value);
            }
        }

        protected QRCodeGenerator() { }
    }
}
