/*
 * Defines a flags enum that selects which categories of stored data to wipe, and string constants
 * naming HTTP request types.
 */
using System;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    /// Mode where app should wipe its data
    /// </summary>
    [Flags]
    public enum Wipe
    {
        None = 0,
        /// <summary>
        /// Nothing is an alias of None, so both are zero, and HasFlag with either returns true for
        /// every value.
        /// </summary>
        Nothing = None,
        /// <summary>
        /// Each member after None has its own bit, so modes combine with bitwise OR: for example,
        /// Model | Logs is 1 | 8 = 9.
        /// </summary>
        Model = 1 << 0,
        CardsImages = 1 << 1,
        SectionsImages = 1 << 2,
        Logs = 1 << 3,
        /// <summary>
        /// All is its own bit (16), not the union of the bits above, so Model | CardsImages |
        /// SectionsImages | Logs does not include All. Keychain (32) is also outside All.
        /// </summary>
        All = 1 << 4,
        Keychain = 1 << 5
    }

    /// <summary>
    /// Some static const values ment for http request execution.
    /// </summary>
    public static class RequestsConstants
    {
        /// <summary>
        /// Each value is a lowercase, hyphen-separated request name, and the constant names are
        /// PascalCase forms of those strings.
        /// </summary>
        public const string Register = "register";
        public const string GetLanguages = "get-languages";
        public const string GetI18N = "get-i18n";
        public const string SendUserData = "send-user-data";
        public const string GetCities = "get-cities";
        public const string GetPartnerInfo = "get-partner-info";
        public const string ChangeCity = "change-city";
        public const string ChangeLanguage = "change-language";
        public const string Sync = "sync";
        public const string Log = "log";
        public const string SyncMenu = "sync-menu";
        public const string SyncGiftCertificates = "sync-gift-certificates";
        public const string SyncGeofences = "sync-geofences";
        public const string AddDeliveryOrder = "add-delivery-order";
        public const string Error = "error";
        public const string CheckPromoCode = "check-promo-code";
        public const string GenerateInviteFriendPromoCode = "generate-invite-friend-promo-code";
        public const string GetBest2PayToken = "get-best2pay-token";
        public const string SubmitForm = "submit-form";
        /// <summary>
        /// This one does not follow that pattern: RestorePoints holds the string restore-account,
        /// so searching for the string will not find the constant name.
        /// </summary>
        public const string RestorePoints = "restore-account";
        public const string PhoneConfirmationGetSmsCode = "request-phone-confirmation-sms-code";
        public const string ConfirmPhone = "confirm-phone";
        public const string GetPersonalUrlToken = "get-personal-url-token";
        public const string BuyGiftCertificate = "buy-gift-certificate";
        public const string BoundBankCards = "bound-bank-cards";
        public const string GetDigitalCodeForQrCode = "get-digital-code-for-qrcode";
        public const string GetBills = "get-bills";
        public const string GetForm = "get-form";
        public const string RegisterNewClient = "register-new-client";
        public const string SmsCodeRequest = "sms-code-request";
        public const string SmsVerification = "sms-verification";
        public const string CheckClientExistence = "check-client-existence";
    }
}
