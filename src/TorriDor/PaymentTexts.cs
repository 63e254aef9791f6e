/*
 * Exposes payment screen texts as static properties, each reading the key of the same name from
 * the I18N text source on every access. Two members are methods that insert a value into the
 * looked-up text with string.Format.
 */
using BackendLibrary.TextsFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class PaymentTexts
    {
        /// <summary>
        /// No lookup is cached, so a replaced I18N.Texts source is seen by the next read.
        /// </summary>
        private static AbstractTextsSource _texts => I18N.Texts;
        public static string CREDIT_CARD_PCI_DSS_CERTIFIED => _texts["CREDIT_CARD_PCI_DSS_CERTIFIED"];
        public static string REMEMBER_THIS_CARD => _texts["REMEMBER_THIS_CARD"];
        public static string WHAT_IS_IT => _texts["WHAT_IS_IT"];
        public static string SELECT_PAYMENT_METHOD => _texts["SELECT_PAYMENT_METHOD"];
        public static string SAVE_AND_SELECT_CARD => _texts["SAVE_AND_SELECT_CARD"];
        public static string CARDS_AND_PAYMENT_METHODS => _texts["CARDS_AND_PAYMENT_METHODS"];
        public static string PAYMENT_APPLE_PAY => _texts["PAYMENT_APPLE_PAY"];
        public static string EDIT => _texts["EDIT"];
        public static string PAYMENT_ANDROID_PAY => _texts["PAYMENT_ANDROID_PAY"];
        public static string ADD_DEBIT_OR_CREDIT_CARD => _texts["ADD_DEBIT_OR_CREDIT_CARD"];
        public static string ORDER_FOR_FREE => _texts["ORDER_FOR_FREE"];
        public static string CARD_PAYMENT => _texts["CARD_PAYMENT"];
        public static string PAYMENT_BANK_CARD_APP => _texts["PAYMENT_BANK_CARD_APP"];
        public static string PAYMENT_CACHE_COURIER => _texts["PAYMENT_CACHE_COURIER"];
        public static string PAYMENT_BANK_CARD_COURIER => _texts["PAYMENT_BANK_CARD_COURIER"];
        public static string YOUR_BANK_CARD => _texts["YOUR_BANK_CARD"];
        public static string SELECT_BANK_CARD => _texts["SELECT_BANK_CARD"];
        public static string MMYY_HINT => _texts["MMYY_HINT"];
        public static string BANK_CARD_HINT => _texts["BANK_CARD_HINT"];
        public static string SCAN => _texts["SCAN"];
        public static string PAYMENT_SUM_INCORRECT => _texts["PAYMENT_SUM_INCORRECT"];
        public static string WHERE_IS_CVV_HINT => _texts["WHERE_IS_CVV_HINT"];
        public static string CREDIT_CARD_NUMBER_TOO_SHORT => _texts["CREDIT_CARD_NUMBER_TOO_SHORT"];
        public static string CREDIT_CARD_INCORRECT_CHECKSUM => _texts["CREDIT_CARD_INCORRECT_CHECKSUM"];
        public static string CREDIT_CARD_INCORRECT_DATE => _texts["CREDIT_CARD_INCORRECT_DATE"];
        public static string DELETE_THIS_BANK_CARD => _texts["DELETE_THIS_BANK_CARD"];
        /// <summary>
        /// The mask fills placeholder {0} of the localized text; a text with a higher placeholder
        /// index makes string.Format throw FormatException, and a text without {0} drops the mask.
        /// </summary>
        public static string ENTER_CVV_FOR_CARD(string mask) => string.Format(_texts["ENTER_CVV_FOR_CARD"], mask);
        public static string PAYMENT_PROCESS_SUCCESS_HEADER => _texts["PAYMENT_PROCESS_SUCCESS_HEADER"];
        /// <summary>
        /// This is the message B2PPaymentIntentResponce shows when the B2P request returns null or
        /// ERROR_STATUS_CODE.
        /// </summary>
        public static string PAYMENT_PROCESS_FAILED_SERVER_ERROR => _texts["PAYMENT_PROCESS_FAILED_SERVER_ERROR"];
        public static string PAYMENT_PROCESS_FAILED_HEADER => _texts["PAYMENT_PROCESS_FAILED_HEADER"];
        public static string PAYMENT_PROCESS_FAILED_BANK_ERROR => _texts["PAYMENT_PROCESS_FAILED_BANK_ERROR"];
        public static string PAY => _texts["PAY"];
        public static string CREDIT_CARD_CVV => _texts["CREDIT_CARD_CVV"];
        public static string CREDIT_CARD_DATE => _texts["CREDIT_CARD_DATE"];
        public static string CREDIT_CARD_NUMBER => _texts["CREDIT_CARD_NUMBER"];
        public static string PAYMENT => _texts["PAYMENT"];
        public static string PAY_WITH_NEW_CARD_YD_B2P => _texts["PAY_WITH_NEW_CARD_YD_B2P"];
        public static string CARDS_ONLY_HEADER => _texts["CARDS_ONLY_HEADER"];
        public static string PAYMENT_METHODS_SCREEN_HEADER => _texts["PAYMENT_METHODS_SCREEN_HEADER"];
        public static string SELECT_PAYMENT_METHOD_ERROR => _texts["SELECT_PAYMENT_METHOD_ERROR"];
        public static string PAYMENT_METHOD_HINT => _texts["PAYMENT_METHOD_HINT"];
        public static string GOT_IT_THANKS => _texts["GOT_IT_THANKS"];
        public static string NO_PAYMENT_METHODS_FOUND => _texts["NO_PAYMENT_METHODS_FOUND"];
        public static string EMPTY_CARDS_SCREEN_HEADER => _texts["EMPTY_CARDS_SCREEN_HEADER"];
        public static string EMPTY_CARDS_SCREEN_DESCRIPTION => _texts["EMPTY_CARDS_SCREEN_DESCRIPTION"];
        /// <summary>
        /// The mask is lowercased before it is inserted, so "VISA 1234" is shown as "visa 1234"; a
        /// null mask throws NullReferenceException from ToLower.
        /// </summary>
        public static string CONFIRM_PAYMENT(string cardMask) => string.Format(_texts["CONFIRM_PAYMENT"], cardMask.ToLower());
    }
}
