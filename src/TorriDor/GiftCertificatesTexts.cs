/*
 * Exposes the gift-certificate screen texts as static properties, most of them looking up the key
 * of the same name in the I18N text source on every read, so nothing is cached here.
 */
using BackendLibrary.TextsFolder;
using BackendLibrary.Utils.i18n;

// ReSharper disable InconsistentNaming

namespace TorriDor
{
    public class GiftCertificatesTexts
    {
        /// <summary>
        /// I18N.Texts is read on each access, so a replaced text source is used by the next read.
        /// </summary>
        private static AbstractTextsSource _texts => I18N.Texts;

        /// <summary>
        /// DELETE_GIFT_CARD is the confirmation prompt shown before a certificate is removed;
        /// GIFT_CARD prefixes the masked number in FormattedNumber.
        /// </summary>
        public static string DELETE_GIFT_CARD => _texts["DELETE_GIFT_CARD"];
        public static string GIFT_CARD => _texts["GIFT_CARD"];
        public static string ADD_NEW_GIFT_CARD_HEADER => _texts["ADD_NEW_GIFT_CARD_HEADER"];
        public static string GIFT_CARDS_HEADER => _texts["GIFT_CARDS_HEADER"];
        public static string GIFT_CARDS_LIST_HINT => _texts["GIFT_CARDS_LIST_HINT"];
        public static string NO_GIFT_CARDS_HEADER => _texts["NO_GIFT_CARDS_HEADER"];
        public static string NO_GIFT_CARDS_HINT => _texts["GIFT_CARDS_LIST_HINT"];
        public static string ADD_NEW_GIFT_CARD_HINT => _texts["ADD_NEW_GIFT_CARD_HINT"];
        public static string PAY_WITH_GIFT_CARD => _texts["PAY_WITH_GIFT_CARD"];
        public static string USE_GIFT_CARD => _texts["USE_GIFT_CARD"];
        public static string SELECT_GIFT_CARD => _texts["SELECT_GIFT_CARD"];
        public static string SAVE_AND_USE_GIFT_CARD => _texts["SAVE_AND_USE_GIFT_CARD"];
        public static string REMOVE_GIFT_CARD => _texts["REMOVE_GIFT_CARD"];
        /// <summary>
        /// The three ERROR_ texts are shown by GiftCertificatesModule when adding a number fails.
        /// </summary>
        public static string ERROR_GIFT_CERTIFICATE_ALREADY_EXISTS => _texts["ERROR_GIFT_CERTIFICATE_ALREADY_EXISTS"];
        public static string ERROR_GIFT_CERTIFICATE_INCORRECT_NUMBER => _texts["ERROR_GIFT_CERTIFICATE_INCORRECT_NUMBER"];
        public static string ERROR_GIFT_CERTIFICATE_ENTER_NUMBER => _texts["ERROR_GIFT_CERTIFICATE_ENTER_NUMBER"];
    }
}
