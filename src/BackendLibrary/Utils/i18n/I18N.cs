/*
 * Gives the rest of the program its localized user-interface strings through static members, all
 * read from one shared text source that can be swapped at run time. Nearly every member indexes
 * that source by a fixed key at the moment it is read, so nothing is cached and a replaced source
 * takes effect on the next read. Members that need more than plain text fill the template's
 * placeholders with string.Format, using values passed in or read live from Engine.Instance.Model,
 * LpBackend.Instance or the current ordering engine. The source should be set with SetTextSource
 * before the texts are read if the default ResourcesTexts is not wanted. GetKeyByValue maps a
 * displayed text back to its key, and the time-formatting methods fall back to a fixed "hh\:mm"
 * pattern when their preferred formatter throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.TextsFolder;
using TorriDor.Modules.DigitalOrdering;

namespace BackendLibrary.Utils.i18n
{
    /// <summary>
    /// Every member is static, so the class keeps no per-instance state; the only state is the text
    /// source shared by all callers in the process.
    /// </summary>
    public class I18N
    {
        /// <summary>
        /// Built once when the class is first used and kept as the default source; it is the value
        /// _texts holds until SetTextSource is called.
        /// </summary>
        private static readonly ResourcesTexts ResourcesTexts = new ResourcesTexts(); 
        /// <summary>
        /// The single mutable source behind every lookup in this class; each getter and method
        /// reads it anew, so replacing it changes all texts at once without recreating anything.
        /// </summary>
        private static AbstractTextsSource _texts = ResourcesTexts;
        /// <summary>
        /// Replaces the shared source for all later lookups in this class, including strings that
        /// are built on demand by the formatting methods; texts already handed out to callers keep
        /// their old values.
        /// </summary>
        public static void SetTextSource(AbstractTextsSource textSource)
        {
            _texts = textSource;
        }
        
        /// <summary>
        /// Returns whichever source is current, the default ResourcesTexts or the last one given to
        /// SetTextSource, so callers can read keys that have no property of their own here.
        /// </summary>
        public static AbstractTextsSource Texts
        {
            get { return _texts; }
        }

	    /// <summary>
	    /// Reverse lookup from a displayed text to its key. It compares with string ==, which is
	    /// ordinal and case-sensitive, so "Ok" does not match a stored "OK". If several keys share
	    /// the same value, the one that comes first in the enumeration order of Texts is returned.
	    /// For DAY1-style properties the result is the stored key, e.g. "1DAY", not the property
	    /// name.
	    /// </summary>
	    public static string GetKeyByValue(string value)
		{
		    // ToArray gathers every match first, but the loop returns on its first pass, so only
		    // the first matching entry ever matters.
		    foreach(var k in _texts.Texts.Where(text => text.Value == value).ToArray())
		    {
		        return k.Key;
		    }
		    // An empty string, not null, signals that no entry has this value; callers should test
		    // for "" rather than null.
		    return "";
		}

        /// <summary>
        /// Plain text properties like this one index the current source by their own name on every
        /// read. The result depends entirely on the source's indexer, so a key missing from the
        /// source behaves however that indexer handles it.
        /// </summary>
        public static string PUBLIC_ID { get { return _texts["PUBLIC_ID"]; } }
		public static string UPLOAD_PHOTO { get { return _texts["UPLOAD_PHOTO"]; } }
		public static string SELECT_PICTURE { get { return _texts["SELECT_PICTURE"]; } }
		public static string BACK { get { return _texts["BACK"]; } }
		public static string GEOFENCING_SETTING { get { return _texts["GEOFENCING_SETTING"]; } }
		public static string SETUP_APPLE_PAY { get { return _texts["SETUP_APPLE_PAY"]; } }
		public static string BC_VALIDATION_HINT { get { return _texts["BC_VALIDATION_HINT"]; } }
		public static string BONUSCARD_SELECT_PRICE { get { return _texts["BONUSCARD_SELECT_PRICE"]; } }
		public static string INFO { get { return _texts["INFO"]; } }
		public static string CALL { get { return _texts["CALL"]; } }
		public static string LIKE_FACEBOOK_INSTALL_OFFICIAL_APP { get { return _texts["LIKE_FACEBOOK_INSTALL_OFFICIAL_APP"]; } }
		public static string CANCEL { get { return _texts["CANCEL"]; } }
		public static string CHECK_CAFE_INTERNET_ACCESS { get { return _texts["CHECK_CAFE_INTERNET_ACCESS"]; } }
		public static string CHECK_WIFI_CONNECTION { get { return _texts["CHECK_WIFI_CONNECTION"]; } }
		public static string FIRST_LAUNCH_NO_INTERNET { get { return _texts["FIRST_LAUNCH_NO_INTERNET"]; } }
		public static string FIRST_LAUNCH_NO_INTERNET_PROXY { get { return _texts["FIRST_LAUNCH_NO_INTERNET_PROXY"]; } }
		public static string TRY_USE_MOBILE_CONNECTION { get { return _texts["TRY_USE_MOBILE_CONNECTION"]; } }
		public static string TRY_USE_WIFI_CONNECTION { get { return _texts["TRY_USE_WIFI_CONNECTION"]; } }
		public static string TRY_MOVE_TO_INTERNAL_MEMORY { get { return _texts["TRY_MOVE_TO_INTERNAL_MEMORY"]; } }
		public static string CHECK_WIFI_INTERNET_ACCESS_OR_CHANGE_CONNECTION { get { return _texts["CHECK_WIFI_INTERNET_ACCESS_OR_CHANGE_CONNECTION"]; } }
		public static string CLOSE { get { return _texts["CLOSE"]; } }
		public static string CONFIRM_CLOSE_VALIDATION_SCREEN { get { return _texts["CONFIRM_CLOSE_VALIDATION_SCREEN"]; } }
		public static string CONTINUE { get { return _texts["CONTINUE"]; } }
		public static string DEFAULT_TECH_SUPPORT_PHONE_TO_CALL { get { return _texts["DEFAULT_TECH_SUPPORT_PHONE_TO_CALL"]; } }
		public static string DEFAULT_TECH_SUPPORT_PHONE_TO_SHOW { get { return _texts["DEFAULT_TECH_SUPPORT_PHONE_TO_SHOW"]; } }
		public static string DEMO_VALIDATION { get { return _texts["DEMO_VALIDATION"]; } }
		public static string DETAILES { get { return _texts["DETAILES"]; } }
		public static string DONE { get { return _texts["DONE"]; } }
		public static string DONT_ASK_ME_AGAIN { get { return _texts["DONT_ASK_ME_AGAIN"]; } }
		public static string ERROR_MESSAGE_TITLE_ANDROID { get { return _texts["ERROR_MESSAGE_TITLE_ANDROID"]; } }
		public static string EXIT { get { return _texts["EXIT"]; } }
		public static string FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE { get { return _texts["FAILED_FIRST_LAUNCH_SERVICE_UNVAILABLE"]; } }
		public static string FAILED_UP_ALL_TEN_VALIDATION_CODES { get { return _texts["FAILED_UP_ALL_TEN_VALIDATION_CODES"]; } }
		public static string FEEDBACK_AFTER_BC_THANK_YOU { get { return _texts["FEEDBACK_AFTER_BC_THANK_YOU"]; } }
		public static string YOU_CAN_LEAVE_COMMENT_HERE { get { return _texts["YOU_CAN_LEAVE_COMMENT_HERE"]; } }
		public static string FORCE_UPDATE { get { return _texts["FORCE_UPDATE"]; } }
		/// <summary>
		/// Chooses between two templates by point count. A price of zero or below is treated as a
		/// present that needs no points. For example, points = 0 returns the
		/// GET_PRESENT_WITHOUT_POINTS text, while points = 150 puts 150 into the GET_PRESENT
		/// template.
		/// </summary>
		public static string GET_PRESENT(int points)
		{
		    // This guard keeps zero and negative counts out of the points template, so that
		    // template never shows "0" or a negative number.
		    if (points <= 0)
                return GET_PRESENT_WITHOUT_POINTS;
            
			// Only one argument is passed, so the GET_PRESENT template may use {0} alone; a
			// template that referred to {1} would make string.Format throw a FormatException.
			return string.Format(_texts["GET_PRESENT"], points);
		}
		public static string GET_PRESENT_WITHOUT_REMOVING_POINTS { get { return _texts["GET_PRESENT_WITHOUT_REMOVING_POINTS"]; } }
		/// <summary>
		/// Unlike GET_PRESENT, this method has no zero-points branch: any integer, including 0 or a
		/// negative one, goes straight into the template's {0}.
		/// </summary>
		public static string GET_REMOTE_PRESENT(int points) { return string.Format(_texts["GET_REMOTE_PRESENT"],points); }
		public static string NOT_ENOUTH_POINTS_TO_PAY { get { return _texts["NOT_ENOUTH_POINTS_TO_PAY"]; } }
		public static string GO { get { return _texts["GO"]; } }
		public static string HELP { get { return _texts["HELP"]; } }
		public static string HINT_1_UNTIL_USED_BC { get { return _texts["HINT_1_UNTIL_USED_BC"]; } }
		public static string HINT_2_ONLY_FIRST_LAUNCH_WELCOME_REWARD { get { return _texts["HINT_2_ONLY_FIRST_LAUNCH_WELCOME_REWARD"]; } }
		public static string HINT_3_ONLY_FIRST_LAUNCH_ALLBUTWP7_CAN_SCROLL_DOWN { get { return _texts["HINT_3_ONLY_FIRST_LAUNCH_ALLBUTWP7_CAN_SCROLL_DOWN"]; } }
		public static string HINT_3_ONLY_FIRST_LAUNCH_WP7_FLICK_LEFT_RIGHT { get { return _texts["HINT_3_ONLY_FIRST_LAUNCH_WP7_FLICK_LEFT_RIGHT"]; } }
		public static string HINT_4_ONLY_FIRST_LAUNCH_INFO_BUTTON { get { return _texts["HINT_4_ONLY_FIRST_LAUNCH_INFO_BUTTON"]; } }
		public static string INET_REQUIRED_TO_CONTINUE { get { return _texts["INET_REQUIRED_TO_CONTINUE"]; } }
		public static string INFO_SCREEN_ABOUT_APP { get { return _texts["INFO_SCREEN_ABOUT_APP"]; } }
		public static string INFO_SCREEN_ABOUT_US { get { return _texts["INFO_SCREEN_ABOUT_US"]; } }
		public static string INFO_SCREEN_COPYRIGHT { get { return _texts["INFO_SCREEN_COPYRIGHT"]; } }
		public static string INFO_SCREEN_TECHSUPPORT { get { return _texts["INFO_SCREEN_TECHSUPPORT"]; } }
		public static string INFO_SCREEN_VERSION { get { return _texts["INFO_SCREEN_VERSION"]; } }
		public static string INFO_SCREEN_YOUR_ID { get { return _texts["INFO_SCREEN_YOUR_ID"]; } }
		public static string INSTALLATION_PLEASE_WAIT { get { return _texts["INSTALLATION_PLEASE_WAIT"]; } }
		/// <summary>
		/// The number is inserted as {0} exactly as given; any counting or clamping of the
		/// remaining length is left to the caller.
		/// </summary>
		public static string INVITE_FRIEND_MESSAGE_LENGTH_LEFT(int number) { return string.Format(_texts["INVITE_FRIEND_MESSAGE_LENGTH_LEFT"],number); }
		public static string INVITE_FRIEND_MESSAGE_POSTED_FAIL { get { return _texts["INVITE_FRIEND_MESSAGE_POSTED_FAIL"]; } }
		public static string INVITE_FRIEND_MESSAGE_POSTED_OK { get { return _texts["INVITE_FRIEND_MESSAGE_POSTED_OK"]; } }
		public static string INVITE_FRIEND_MESSAGE_TOO_LONG { get { return _texts["INVITE_FRIEND_MESSAGE_TOO_LONG"]; } }
		public static string IPHONE_SORRY { get { return _texts["IPHONE_SORRY"]; } }
		public static string LATER { get { return _texts["LATER"]; } }
		public static string LEAVE_COMMENT_IN_APP_STORE { get { return _texts["LEAVE_COMMENT_IN_APP_STORE"]; } }
		public static string LEAVE_FEEDBACK_AFTER_BC_VALIDATION { get { return _texts["LEAVE_FEEDBACK_AFTER_BC_VALIDATION"]; } }
		public static string LOADING { get { return _texts["LOADING"]; } }
		public static string LOW_SPACE { get { return _texts["LOW_SPACE"]; } }
		public static string MAIN_MENU_ACCUMULATIVE_DISCOUNT_CARD { get { return _texts["MAIN_MENU_ACCUMULATIVE_DISCOUNT_CARD"]; } }
		public static string MAIN_MENU_BONUS_CARD { get { return _texts["MAIN_MENU_BONUS_CARD"]; } }
		public static string MAIN_MENU_DISCOUNT_CARD { get { return _texts["MAIN_MENU_DISCOUNT_CARD"]; } }
		public static string MAIN_MENU_LOYALTY_CARD { get { return _texts["MAIN_MENU_LOYALTY_CARD"]; } }
		public static string MAIN_MENU_NEWS_AND_ACTIONS { get { return _texts["MAIN_MENU_NEWS_AND_ACTIONS"]; } }
		public static string MAIN_MENU_OTHER { get { return _texts["MAIN_MENU_OTHER"]; } }
		public static string MAIN_MENU_REWARDS { get { return _texts["MAIN_MENU_REWARDS"]; } }
		public static string MAIN_MENU_YOUR_FIRST_PRESENT { get { return _texts["MAIN_MENU_YOUR_FIRST_PRESENT"]; } }
		public static string MORE_INFO { get { return _texts["MORE_INFO"]; } }
		public static string MORE_INFO_LINK { get { return _texts["MORE_INFO_LINK"]; } }
		public static string NEXT { get { return _texts["NEXT"]; } }
		public static string NO { get { return _texts["NO"]; } }
		public static string NO_INTERNET { get { return _texts["NO_INTERNET"]; } }
		/// <summary>
		/// The point count goes into {0} as given, with no check on its sign and no separate
		/// template for zero.
		/// </summary>
		public static string NOT_ENOUGH_POINTS(int points) { return string.Format(_texts["NOT_ENOUGH_POINTS"],points); }
		public static string OK { get { return _texts["OK"]; } }
		public static string PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO { get { return _texts["PERSONAL_INFO_SCREEN_ENTER_CORRECT_INFO"]; } }
		public static string PERSONAL_INFO_SCREEN_ENTER_ME_PLEASE { get { return _texts["PERSONAL_INFO_SCREEN_ENTER_ME_PLEASE"]; } }
		public static string PLEASE_LEAVE_COMMENT_IN_APP_STORE { get { return _texts["PLEASE_LEAVE_COMMENT_IN_APP_STORE"]; } }
		public static string PLEASE_RESTART_APP { get { return _texts["PLEASE_RESTART_APP"]; } }
		public static string POLITE_UPDATE { get { return _texts["POLITE_UPDATE"]; } }
		public static string POST { get { return _texts["POST"]; } }
		public static string PRESENT_VALIDATION_HINT { get { return _texts["PRESENT_VALIDATION_HINT"]; } }
		public static string REDEEM { get { return _texts["REDEEM"]; } }
		public static string REMOTE_PRESENT_VALIDATION_HINT { get { return _texts["REMOTE_PRESENT_VALIDATION_HINT"]; } }
		public static string SORRY_INFO_UNVAILABLE { get { return _texts["SORRY_INFO_UNVAILABLE"]; } }
		public static string TECHSUPPORT { get { return _texts["TECHSUPPORT"]; } }
		public static string UPDATE { get { return _texts["UPDATE"]; } }
		public static string UPDATE_DIALOG_TITLE_ANDROID { get { return _texts["UPDATE_DIALOG_TITLE_ANDROID"]; } }
		/// <summary>
		/// The amount arrives as a string and passes through TorriDor.PaymentModule.FormatAmount
		/// before it becomes {0}, so the template receives the formatted amount and not the raw
		/// argument.
		/// </summary>
		public static string VALIDATION_SCREEN_AMOUNT(string amount) { return string.Format(_texts["VALIDATION_SCREEN_AMOUNT"], TorriDor.PaymentModule.FormatAmount(amount)); }
		/// <summary>
		/// The public id fills {0} through default integer formatting, with none of the clamping
		/// that CALL_TO_TECHSUPPORT_HINT applies.
		/// </summary>
		public static string VALIDATION_SCREEN_DC_NUMBER(int publicId) { return string.Format(_texts["VALIDATION_SCREEN_DC_NUMBER"], publicId); }
		public static string WISH_TO_SUBSCRIBE_TO_PUSH { get { return _texts["WISH_TO_SUBSCRIBE_TO_PUSH"]; } }
		public static string WP7_MOVE_APP_TO_START_SCREEN_OR_NOT { get { return _texts["WP7_MOVE_APP_TO_START_SCREEN_OR_NOT"]; } }
		/// <summary>
		/// The argument order fixes placeholder meaning: min becomes {0} and max becomes {1}.
		/// Translations may reorder the two placeholders but must keep these numbers.
		/// </summary>
		public static string WRONG_PRICE(string min,string max) { return string.Format(_texts["WRONG_PRICE"],min,max);  }
		public static string WRONG_PRICE_NO_DESCRIPTION { get { return _texts["WRONG_PRICE_NO_DESCRIPTION"]; } }
		public static string YES { get { return _texts["YES"]; } }
		public static string RATE { get { return _texts["RATE"]; } }
		public static string NOT_NOW { get { return _texts["NOT_NOW"]; } }
		public static string METRO_STATIONS { get { return _texts["METRO_STATIONS"]; } }
		public static string PHONE { get { return _texts["PHONE"]; } }
		public static string OPENING_HOURS { get { return _texts["OPENING_HOURS"]; } }
		public static string GET_DIRECTIONS { get { return _texts["GET_DIRECTIONS"]; } }
		public static string CANT_DETERMINE_LOCATION { get { return _texts["CANT_DETERMINE_LOCATION"]; } }
		public static string CANT_DETERMINE_LOCATION_CHECK_SETTINGS { get { return _texts["CANT_DETERMINE_LOCATION_CHECK_SETTINGS"]; } }
		public static string NO_PROMO_CODE { get { return _texts["NO_PROMO_CODE"]; } }
		public static string DO_NOT_HAVE_PROMOCODE { get { return _texts["DO_NOT_HAVE_PROMOCODE"]; } }
		public static string WRONG_CODE { get { return _texts["WRONG_CODE"]; } }
		public static string ENTER_PROMO_CODE { get { return _texts["ENTER_PROMO_CODE"]; } }
		public static string TRY_AGAIN { get { return _texts["TRY_AGAIN"]; } }
		public static string HINT_MAIN_SCREEN_BONUSCARD_HEADER { get { return _texts["HINT_MAIN_SCREEN_BONUSCARD_HEADER"]; } }
		public static string HINT_MAIN_SCREEN_BONUSCARD_TEXT1 { get { return _texts["HINT_MAIN_SCREEN_BONUSCARD_TEXT1"]; } }
		public static string HINT_MAIN_SCREEN_BONUSCARD_TEXT2 { get { return _texts["HINT_MAIN_SCREEN_BONUSCARD_TEXT2"]; } }
		public static string HINT_MAIN_SCREEN_PRESENT_TEXT { get { return _texts["HINT_MAIN_SCREEN_PRESENT_TEXT"]; } }
		public static string HINT_PRESENT_SCREEN_POINTS_AMOUNT_TEXT { get { return _texts["HINT_PRESENT_SCREEN_POINTS_AMOUNT_TEXT"]; } }
		public static string HINT_PRESENT_SCREEN_PRICE_TEXT { get { return _texts["HINT_PRESENT_SCREEN_PRICE_TEXT"]; } }
		public static string HINT_PRESENT_SCREEN_GET_PRESENT_HEADER { get { return _texts["HINT_PRESENT_SCREEN_GET_PRESENT_HEADER"]; } }
		public static string HINT_PRESENT_SCREEN_GET_PRESENT_TEXT1 { get { return _texts["HINT_PRESENT_SCREEN_GET_PRESENT_TEXT1"]; } }
		public static string HINT_PRESENT_SCREEN_GET_PRESENT_TEXT2 { get { return _texts["HINT_PRESENT_SCREEN_GET_PRESENT_TEXT2"]; } }
		public static string HINT_PRESENT_SCREEN_GET_PRESENT_TEXT3 { get { return _texts["HINT_PRESENT_SCREEN_GET_PRESENT_TEXT3"]; } }
		public static string HINT_BONUSCARD_SUM_SCREEN_HEADER { get { return _texts["HINT_BONUSCARD_SUM_SCREEN_HEADER"]; } }
		public static string HINT_BONUSCARD_SUM_SCREEN_TEXT1 { get { return _texts["HINT_BONUSCARD_SUM_SCREEN_TEXT1"]; } }
		public static string HINT_BONUSCARD_SUM_SCREEN_TEXT2 { get { return _texts["HINT_BONUSCARD_SUM_SCREEN_TEXT2"]; } }
		public static string HINT_BONUSCARD_SUM_SCREEN_TEXT3 { get { return _texts["HINT_BONUSCARD_SUM_SCREEN_TEXT3"]; } }
		public static string HINT_MAIN_SCREEN_DONT_FORGET_BONUSCARD { get { return _texts["HINT_MAIN_SCREEN_DONT_FORGET_BONUSCARD"]; } }
		public static string PRESS_TO_CONTINUE { get { return _texts["PRESS_TO_CONTINUE"]; } }
        public static string MOVE_POINTS_FROM_OLD_PHONE { get { return _texts["MOVE_POINTS_FROM_OLD_PHONE"]; } }
		public static string MOVE_POINTS_FROM_OLD_PHONE_BUTTON { get { return _texts["MOVE_POINTS_FROM_OLD_PHONE_BUTTON"]; } }
		public static string MOVE_POINTS_FROM_OLD_PHONE_HEADER { get { return _texts["MOVE_POINTS_FROM_OLD_PHONE_HEADER"]; } }
		public static string MOVE_POINTS_FROM_OLD_PHONE_HINT { get { return _texts["MOVE_POINTS_FROM_OLD_PHONE_HINT"]; } }
		public static string MOVE_POINTS_FROM_OLD_PHONE_HINT_MAIN_SCREEN { get { return _texts["MOVE_POINTS_FROM_OLD_PHONE_HINT_MAIN_SCREEN"]; } }
		public static string DO_YOU_WANT_TO_LEAVE_FEEDBACK_AFTER_VISIT { get { return _texts["DO_YOU_WANT_TO_LEAVE_FEEDBACK_AFTER_VISIT"]; } }
		public static string ADDRESS { get { return _texts["ADDRESS"]; } }
		public static string SORRY_FUNCTION_UNVAILABLE { get { return _texts["SORRY_FUNCTION_UNVAILABLE"]; } }
		public static string FACEBOOK_CONNECT_FAILED_CHECK_SETTINGS_IPHONE { get { return _texts["FACEBOOK_CONNECT_FAILED_CHECK_SETTINGS_IPHONE"]; } }
		public static string NATIVE_APP_RECOMMENDED_ANDROID { get { return _texts["NATIVE_APP_RECOMMENDED_ANDROID"]; } }
		public static string NATIVE_APP_INSTALL_ANDROID { get { return _texts["NATIVE_APP_INSTALL_ANDROID"]; } }
		public static string NATIVE_APP_NOT_INSTALL_ANDROID { get { return _texts["NATIVE_APP_NOT_INSTALL_ANDROID"]; } }
		public static string SERVICE_UNVAILABLE { get { return _texts["SERVICE_UNVAILABLE"]; } }
		public static string ACCEPT_EULA_TO_CONTINUE { get { return _texts["ACCEPT_EULA_TO_CONTINUE"]; } }
		public static string WARNING_DELIVERY_UNVAILABLE_NO_INTERNET { get { return _texts["WARNING_DELIVERY_UNVAILABLE_NO_INTERNET"]; } }
		public static string YOUR_ORDER { get { return _texts["YOUR_ORDER"]; } }
		public static string ADD_TO_CART { get { return _texts["ADD_TO_CART"]; } }
		public static string SAVE { get { return _texts["SAVE"]; } }
		public static string SUBMIT { get { return _texts["SUBMIT"]; } }
		public static string MENU_ITEM_COUNT_IN_CART { get { return _texts["MENU_ITEM_COUNT_IN_CART"]; } }
		public static string CART_HEADER { get { return _texts["CART_HEADER"]; } }
		public static string CHECKOUT { get { return _texts["CHECKOUT"]; } }
		public static string COMPLETE_CHECKOUT { get { return _texts["COMPLETE_CHECKOUT"]; } }
		public static string CHECKOUT_PERFORMING { get { return _texts["CHECKOUT_PERFORMING"]; } }
		public static string LEAVE_COMMENT_WHY_LOW_RATE { get { return _texts["LEAVE_COMMENT_WHY_LOW_RATE"]; } }
		public static string MUST_LEAVE_COMMENT_WHY_LOW_RATE { get { return _texts["MUST_LEAVE_COMMENT_WHY_LOW_RATE"]; } }
		/// <summary>
		/// Builds the support hint from live backend data on every read. {0} is the user's public
		/// id and {1} is the operating-system name from PlatformConfiguration, so the text can
		/// change as soon as the backend assigns an id.
		/// </summary>
		public static string CALL_TO_TECHSUPPORT_HINT { get
		{
			// Any id of zero or below is shown as 0. For example, a PublicId of -1 (perhaps not
			// yet assigned) is displayed as 0, while 4711 is displayed unchanged.
			var id = LpBackend.Instance.PublicId <= 0 ? 0 : LpBackend.Instance.PublicId;
			// PublicId is read a second time here only through the clamped local; OSName is taken
			// from PlatformConfiguration at the moment the property is read.
			return string.Format(_texts["CALL_TO_TECHSUPPORT_HINT"], id, LpBackend.Instance.PlatformConfiguration.OSName);
		} }
		public static string PLEASE_WAIT { get { return _texts["PLEASE_WAIT"]; } }
		public static string INVITE_FRIEND_SHARE_VIA_SOCIAL_NETWORKS { get { return _texts["INVITE_FRIEND_SHARE_VIA_SOCIAL_NETWORKS"]; } }
		public static string INVITE_FRIEND_YOU_ALSO_CAN { get { return _texts["INVITE_FRIEND_YOU_ALSO_CAN"]; } }
		public static string INVITE_FRIEND_SEND_SMS { get { return _texts["INVITE_FRIEND_SEND_SMS"]; } }
		public static string INVITE_FRIEND_SHOW_QRCODE { get { return _texts["INVITE_FRIEND_SHOW_QRCODE"]; } }
        public static string INVITE_FRIEND_QRCODE_ENTER_PROMOCODE_AT_LAUNCH { get { return _texts["INVITE_FRIEND_QRCODE_ENTER_PROMOCODE_AT_LAUNCH"]; } }
        /// <summary>
        /// The promo code is read through Engine.Instance.Model at every call, so the text reflects
        /// whatever invite code the model holds now; the template puts it at {0}.
        /// </summary>
        public static string INVITE_FRIEND_QRCODE_PROMOCODE { get { return string.Format(_texts["INVITE_FRIEND_QRCODE_PROMOCODE"], BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.InviteFriendPromoCode.Code); } }
		public static string WAIT_CHECKING_CODE { get { return _texts["WAIT_CHECKING_CODE"]; } }
		public static string CHANGE_CITY { get { return _texts["CHANGE_CITY"]; } }
		public static string MOVE_POINTS_FROM_OLD_PHONE_HINT_MAIN_SCREEN_INFO { get { return _texts["MOVE_POINTS_FROM_OLD_PHONE_HINT_MAIN_SCREEN_INFO"]; } }
		public static string NO_ANY_POINTS_TO_PAY { get { return _texts["NO_ANY_POINTS_TO_PAY"]; } }
		public static string TEASPOON_GET_PRESENT(int presentPrice) { return  string.Format(_texts["TEASPOON_GET_PRESENT"], presentPrice); }
		public static string MENU_ITEM_ADD_TO_CART { get { return _texts["MENU_ITEM_ADD_TO_CART"]; } }
        /// <summary>
        /// Builds the minimal-order warning entirely from the engine model, with no arguments. The
        /// steps are: take the menu's MinimalDeliveryOrderAmount, pass it with
        /// PartnerInfo.Multiplier to PurchaseAmount.IncreaseCurrencyRanc, format that result with
        /// the partner's CurrencyFormat string, and insert the outcome as {0} of the template.
        /// </summary>
        public static string DELIVERY_UNVAILABLE_MINIMAL_ORDER()
        {
            // CurrencyFormat is itself used as a composite format string, so it must contain a {0}
            // placeholder for the adjusted amount; the text it produces then becomes the outer
            // template's {0}.
            return string.Format(_texts["DELIVERY_UNVAILABLE_MINIMAL_ORDER"],
                string.Format(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.CurrencyFormat,
                    BackendLibrary.Backend.ModelFolder.Cards.PurchaseAmount.IncreaseCurrencyRanc(
                        BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu
                            .MinimalDeliveryOrderAmount,
                        BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.Multiplier)));
        }

        /// <summary>
        /// Uses the same template as the parameterless overload, but takes an amount the caller has
        /// already formatted and skips the engine lookup and the currency conversion.
        /// </summary>
        public static string DELIVERY_UNVAILABLE_MINIMAL_ORDER(string min) { return string.Format(_texts["DELIVERY_UNVAILABLE_MINIMAL_ORDER"], min);  }
        /// <summary>
        /// This property does not read the text source at all. It returns the menu's
        /// DeliveryWorkingHoursText from the engine model, so SetTextSource has no effect on it and
        /// GetKeyByValue cannot map this text back to a key.
        /// </summary>
        public static string DELIVERY_UNVAILABLE_WORKING_HOURS { get { return BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu.DeliveryWorkingHoursText; } }
		public static string DELIVERY_UNVAILABLE_ZIP_CODE { get { return _texts["DELIVERY_UNVAILABLE_ZIP_CODE"]; } }
		/// <summary>
		/// Chooses the confirmation template by delivery price. When DeliveryPrice() is exactly 0,
		/// the free-delivery template gets only the order total as {0}. Otherwise the paid template
		/// gets the delivery price as {0} and the total as {1}. Both amounts go through
		/// IncreaseCurrencyRanc with PartnerInfo.Multiplier and then through CurrencyFormat, the
		/// same chain used for the minimal order.
		/// </summary>
		public static string CONFIRM_DELIVERY_ORDER {
			get {
				// The comparison is an exact equality with 0, so any non-zero price, even a tiny
				// one, takes the paid-delivery branch.
				if (BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu.DeliveryPrice() == 0)
				{
					return string.Format(_texts["CONFIRM_DELIVERY_ORDER_FREE_DELIVERY"],
						string.Format(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo
							.CurrencyFormat,
							BackendLibrary.Backend.ModelFolder.Cards.PurchaseAmount.IncreaseCurrencyRanc(
								BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu.TotalPrice(),
								BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.Multiplier)));
				}
			// DeliveryPrice() is called again here rather than reused from the check above, and
			// TotalPrice() is called once for this branch; both are read from the engine model at
			// this moment.
			return string.Format(_texts["CONFIRM_DELIVERY_ORDER"],
					string.Format(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.CurrencyFormat,
						BackendLibrary.Backend.ModelFolder.Cards.PurchaseAmount.IncreaseCurrencyRanc(
							BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu.DeliveryPrice(),
							BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.Multiplier)),
					string.Format(BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.CurrencyFormat,
						BackendLibrary.Backend.ModelFolder.Cards.PurchaseAmount.IncreaseCurrencyRanc(
							BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu.TotalPrice(),
							BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.Multiplier))); 
			} 
		}
		/// <summary>
		/// The pickup confirmation takes its total from Menu.TotalPriceInCurrency() and does not
		/// use the IncreaseCurrencyRanc and CurrencyFormat chain that the delivery texts use.
		/// </summary>
		public static string CONFIRM_PICKUP_ORDER { get { return string.Format(_texts["CONFIRM_PICKUP_ORDER"],BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.Menu.TotalPriceInCurrency()); } }
		public static string CHOOSE_DELIVERY_OPTION { get { return _texts["CHOOSE_DELIVERY_OPTION"]; } }
		public static string DELIVERY { get { return _texts["DELIVERY"]; } }
		public static string PICKUP { get { return _texts["PICKUP"]; } }
		public static string TEASPOON_AFTER_USE_PRESENT_HINT { get { return _texts["TEASPOON_AFTER_USE_PRESENT_HINT"]; } }
		public static string FUNCTION_UNVAILABLE_UPDATE_IOS5 { get { return _texts["FUNCTION_UNVAILABLE_UPDATE_IOS5"]; } }
		public static string TEASPOON_GET_ONE_MORE_SAME_PRESENT { get { return _texts["TEASPOON_GET_ONE_MORE_SAME_PRESENT"]; } }
		/// <summary>
		/// Besides being read directly, this text is what GET_PRESENT returns when its points
		/// argument is zero or below.
		/// </summary>
		public static string GET_PRESENT_WITHOUT_POINTS { get { return _texts["GET_PRESENT_WITHOUT_POINTS"]; } }
		public static string MOVE_POINTS_BY_PHONE { get { return _texts["MOVE_POINTS_BY_PHONE"]; } }
		public static string MOVE_POINTS_BY_EMAIL { get { return _texts["MOVE_POINTS_BY_EMAIL"]; } }
		public static string NOT_REMEMBER { get { return _texts["NOT_REMEMBER"]; } }
		public static string CANT_FIND_PHONE_IN_DATABASE { get { return _texts["CANT_FIND_PHONE_IN_DATABASE"]; } }
		public static string CANT_FIND_EMAIL_IN_DATABASE { get { return _texts["CANT_FIND_EMAIL_IN_DATABASE"]; } }
		public static string CALL_TO_TECHSUPPORT { get { return _texts["CALL_TO_TECHSUPPORT"]; } }
		public static string WRITE_TO_TECHSUPPORT { get { return _texts["WRITE_TO_TECHSUPPORT"]; } }
		public static string FAILED_FIRST_LAUNCH_TRY_AGAIN1 { get { return _texts["FAILED_FIRST_LAUNCH_TRY_AGAIN1"]; } }
		public static string SUPPORT_EMAIL_TEMPLATE_DESCRIBE_PROBLEM { get { return _texts["SUPPORT_EMAIL_TEMPLATE_DESCRIBE_PROBLEM"]; } }
		public static string SUPPORT_EMAIL_TEMPLATE_RESTORE_POINTS { get { return _texts["SUPPORT_EMAIL_TEMPLATE_RESTORE_POINTS"]; } }
		public static string MOVE_POINTS_BY_TECHSUPPORT2 { get { return _texts["MOVE_POINTS_BY_TECHSUPPORT2"]; } }
		public static string EDIT_PROFILE { get { return _texts["EDIT_PROFILE"]; } }
		public static string CHANGE_LANGUAGE { get { return _texts["CHANGE_LANGUAGE"]; } }
		public static string PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE { get { return _texts["PRESENT_VALIDATION_SCREEN_DIGITAL_VALIDATION_CODE"]; } }
		public static string PRESENT_VALIDATION_SCREEN_DIGITAL_CODE_EXPIRED { get { return _texts["PRESENT_VALIDATION_SCREEN_DIGITAL_CODE_EXPIRED"]; } }
		public static string GET_PRESENT_DIGITAL_VALIDATION_CODE { get { return _texts["GET_PRESENT_DIGITAL_VALIDATION_CODE"]; } }
		public static string CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION { get { return _texts["CONFIRM_CLOSE_VALIDATION_SCREEN_DIGITAL_VALIDATION"]; } }
		public static string BURGER_KING_YOUR_PROMOCODE { get { return _texts["BURGER_KING_YOUR_PROMOCODE"]; } }
		public static string BURGER_KING_SHARE_PROMOCODE_TO_SOCIAL_NETWORKS { get { return _texts["BURGER_KING_SHARE_PROMOCODE_TO_SOCIAL_NETWORKS"]; } }
		public static string BURGER_KING_INVITE_MORE_FRIENDS { get { return _texts["BURGER_KING_INVITE_MORE_FRIENDS"]; } }
		public static string BURGER_KING_SHARE_TO_FRIEND_BUTTON { get { return _texts["BURGER_KING_SHARE_TO_FRIEND_BUTTON"]; } }
		public static string BURGER_KING_GIVE_POTATOES_TO_FRIENDS_PART1 { get { return _texts["BURGER_KING_GIVE_POTATOES_TO_FRIENDS_PART1"]; } }
		public static string BURGER_KING_GIVE_POTATOES_TO_FRIENDS_PART2 { get { return _texts["BURGER_KING_GIVE_POTATOES_TO_FRIENDS_PART2"]; } }
		public static string BURGER_KING_INVITE_FRIEND_DESCRIPTION { get { return _texts["BURGER_KING_INVITE_FRIEND_DESCRIPTION"]; } }
		public static string BURGER_KING_MAIN_SCREEN_HINT { get { return _texts["BURGER_KING_MAIN_SCREEN_HINT"]; } }
		public static string GET_CODE { get { return _texts["GET_CODE"]; } }
		public static string YOUR_PHONE_WILL_NOT_BE_PUBLISHED_IT_IS_FREE { get { return _texts["YOUR_PHONE_WILL_NOT_BE_PUBLISHED_IT_IS_FREE"]; } }
		/// <summary>
		/// The raw PublicId is inserted as {0} with no clamping, so a zero or negative id appears
		/// here as it is, unlike in CALL_TO_TECHSUPPORT_HINT.
		/// </summary>
		public static string PHONE_CONFIRMATION_USE_TECHSUPPORT { get { return string.Format(_texts["PHONE_CONFIRMATION_USE_TECHSUPPORT"], LpBackend.Instance.PublicId); } }
		public static string PHONE_CONFIRMATION_PHONE_EXISTS { get { return _texts["PHONE_CONFIRMATION_PHONE_EXISTS"]; } }
		public static string RETRY_ENTER_CODE { get { return _texts["RETRY_ENTER_CODE"]; } }
		public static string I_DO_NOT_RECEIVED_SMS { get { return _texts["I_DO_NOT_RECEIVED_SMS"]; } }
		public static string ENTER_CODE_FROM_SMS { get { return _texts["ENTER_CODE_FROM_SMS"]; } }
		public static string THANKS_PHONE_CONFIRMED { get { return _texts["THANKS_PHONE_CONFIRMED"]; } }
		public static string ENTER_CODE_FROM_SMS_WATERMARK { get { return _texts["ENTER_CODE_FROM_SMS_WATERMARK"]; } }
		public static string ASK_RESTORE_POINTS_AT_FIRST_LAUNCH { get { return _texts["ASK_RESTORE_POINTS_AT_FIRST_LAUNCH"]; } }
		public static string RESTORE_POINTS { get { return _texts["RESTORE_POINTS"]; } }
		public static string SEND_ERROR_LOGS { get { return _texts["SEND_ERROR_LOGS"]; } }
		public static string SEND_ERROR_LOGS_MESSAGE { get { return _texts["SEND_ERROR_LOGS_MESSAGE"]; } }
		public static string TODAY { get { return _texts["TODAY"]; } }
		public static string TOMORROW { get { return _texts["TOMORROW"]; } }
		/// <summary>
		/// The month names are separate keys with no link to a month number; any code that maps
		/// DateTime.Month to these properties has to do it on its own.
		/// </summary>
		public static string JANUARY { get { return _texts["JANUARY"]; } }
		public static string FEBRUARY { get { return _texts["FEBRUARY"]; } }
		public static string MARCH { get { return _texts["MARCH"]; } }
		public static string APRIL { get { return _texts["APRIL"]; } }
		public static string MAY { get { return _texts["MAY"]; } }
		public static string JUNE { get { return _texts["JUNE"]; } }
		public static string JULY { get { return _texts["JULY"]; } }
		public static string AUGUST { get { return _texts["AUGUST"]; } }
		public static string SEPTEMBER { get { return _texts["SEPTEMBER"]; } }
		public static string OCTOBER { get { return _texts["OCTOBER"]; } }
		public static string NOVEMBER { get { return _texts["NOVEMBER"]; } }
		public static string DECEMBER { get { return _texts["DECEMBER"]; } }
		public static string LEAVE_FEEDBACK { get { return _texts["LEAVE_FEEDBACK"]; } }
		public static string NAVIGATION_MAIN { get { return _texts["NAVIGATION_MAIN"]; } }
		public static string NAVIGATION_ABOUT_US { get { return _texts["NAVIGATION_ABOUT_US"]; } }
		public static string NAVIGATION_USER_INFO { get { return _texts["NAVIGATION_USER_INFO"]; } }
		public static string NAVIGATION_SHARE_WITH_FRIEND { get { return _texts["NAVIGATION_SHARE_WITH_FRIEND"]; } }
		public static string NAVIGATION_SETTINGS { get { return _texts["NAVIGATION_SETTINGS"]; } }
		public static string NAVIGATION_TECHSUPPORT { get { return _texts["NAVIGATION_TECHSUPPORT"]; } }
		/// <summary>
		/// Returns the free-delivery template itself, with its placeholder still unfilled;
		/// CONFIRM_DELIVERY_ORDER is the member that fills it with the order total.
		/// </summary>
		public static string CONFIRM_DELIVERY_ORDER_FREE_DELIVERY { get { return _texts["CONFIRM_DELIVERY_ORDER_FREE_DELIVERY"]; } }
		public static string TECHSUPPORT_LAST_TIMESTAMP { get { return _texts["TECHSUPPORT_LAST_TIMESTAMP"]; } }
		public static string MAIN_SCREEN_MORE_BUTTON { get { return _texts["MAIN_SCREEN_MORE_BUTTON"]; } }
		public static string YOUR_PROMOCODE { get { return _texts["YOUR_PROMOCODE"]; } }
		public static string SHARE_YOUR_PROMOCODE { get { return _texts["SHARE_YOUR_PROMOCODE"]; } }
		public static string SHARE_TO_FRIENDS_BUTTON { get { return _texts["SHARE_TO_FRIENDS_BUTTON"]; } }
		public static string WISH_TO_SUBSCRIBE_TO_PUSH_DESCRIPTION { get { return _texts["WISH_TO_SUBSCRIBE_TO_PUSH_DESCRIPTION"]; } }
		public static string USER_LICENCE_AGREEMENT_HEADER { get { return _texts["USER_LICENCE_AGREEMENT_HEADER"]; } }
		public static string LEAVE_FEEDBACK_NOT_THIS_TIME { get { return _texts["LEAVE_FEEDBACK_NOT_THIS_TIME"]; } }
		public static string SETTINGS { get { return _texts["SETTINGS"]; } }
		public static string SHARE_OFFER_WALL_TEXT { get { return _texts["SHARE_OFFER_WALL_TEXT"]; } }
		public static string FACEBOOK_LIKE_DO_LOGIN { get { return _texts["FACEBOOK_LIKE_DO_LOGIN"]; } }
		public static string FACEBOOK_LIKE_DO_LIKE { get { return _texts["FACEBOOK_LIKE_DO_LIKE"]; } }
		/// <summary>
		/// The date arrives as a ready-made string and is inserted as {0}; any choice of date
		/// format belongs to the caller.
		/// </summary>
		public static string ACTUAL_PERIOD_TO(string dateString) { return string.Format(_texts["ACTUAL_PERIOD_TO"],dateString); }
		public static string OTHER_CITY { get { return _texts["OTHER_CITY"]; } }
		public static string CHOOSE_YOUR_CITY { get { return _texts["CHOOSE_YOUR_CITY"]; } }
		public static string IS_AUTODETECTED_CITY_CORRECT { get { return _texts["IS_AUTODETECTED_CITY_CORRECT"]; } }
		public static string AUTODETECT_CITY_PLEASE_WAIT { get { return _texts["AUTODETECT_CITY_PLEASE_WAIT"]; } }
		public static string NO_CITY_FOUND { get { return _texts["NO_CITY_FOUND"]; } }
		public static string CHOOSE_CITY_PLACEHOLDER { get { return _texts["CHOOSE_CITY_PLACEHOLDER"]; } }
		public static string CANNOT_AUTODETECT_CITY_SELECT_FROM_LIST { get { return _texts["CANNOT_AUTODETECT_CITY_SELECT_FROM_LIST"]; } }
		public static string SELECT { get { return _texts["SELECT"]; } }
		public static string GIFT_CERTIFICATE_YOUR_EMAIL_PLACEHOLDER { get { return _texts["GIFT_CERTIFICATE_YOUR_EMAIL_PLACEHOLDER"]; } }
		public static string GIFT_CERTIFICATE_PRICE_HEADER { get { return _texts["GIFT_CERTIFICATE_PRICE_HEADER"]; } }
		public static string GIFT_CERTIFICATE_ENTER_YOUR_EMAIL { get { return _texts["GIFT_CERTIFICATE_ENTER_YOUR_EMAIL"]; } }
		public static string GIFT_CERTIFICATE_ENTER_YOUR_EMAIL_HINT { get { return _texts["GIFT_CERTIFICATE_ENTER_YOUR_EMAIL_HINT"]; } }
		public static string GIFT_CERTIFICATE_PRESENT_HEADER { get { return _texts["GIFT_CERTIFICATE_PRESENT_HEADER"]; } }
		public static string YOUR_GIFT_CERTIFICATE_IS_DONE { get { return _texts["YOUR_GIFT_CERTIFICATE_IS_DONE"]; } }
		public static string CONFIRM_GIFT_CERTIFICATE_PAYMENT { get { return _texts["CONFIRM_GIFT_CERTIFICATE_PAYMENT"]; } }
		public static string SELECT_GIFT_CERTIFICATE { get { return _texts["SELECT_GIFT_CERTIFICATE"]; } }
		public static string PRESENT_TO_FRIEND { get { return _texts["PRESENT_TO_FRIEND"]; } }
		public static string SELECT_GIFT_IMAGE { get { return _texts["SELECT_GIFT_IMAGE"]; } }
		/// <summary>
		/// The time is passed as an already formatted string and becomes {0}; no time conversion
		/// happens here.
		/// </summary>
		public static string PRESENT_WILL_BE_ENABLED_AT(string time) { return string.Format(_texts["PRESENT_WILL_BE_ENABLED_AT"], time); }
        public static string ALLOW_USING_GEOPOSITION { get { return _texts["ALLOW_USING_GEOPOSITION"]; } }
		public static string ENABLE_LOCATION_IN_APPLICATION_SETTING { get { return _texts["ENABLE_LOCATION_IN_APPLICATION_SETTING"]; } }
		public static string SUM { get { return _texts["SUM"]; } }
        public static string REMOTE_PRESENT_VALIDATION_HINT_WITHOUT_POINTS
	    {
            get { return _texts["REMOTE_PRESENT_VALIDATION_HINT_WITHOUT_POINTS"]; }
	    }

        public static string ALL_BILLS_HEADER { get { return _texts["ALL_BILLS_HEADER"]; } }
		public static string UNPAID_BILLS_HEADER { get { return _texts["UNPAID_BILLS_HEADER"]; } }
		public static string NO_UNPAID_BILLS { get { return _texts["NO_UNPAID_BILLS"]; } }
		public static string BILL_CURRENT_STATUS_HEADER_TARIFF { get { return _texts["BILL_CURRENT_STATUS_HEADER_TARIFF"]; } }
		public static string BILL_CURRENT_STATUS_HEADER_DETALIZATION { get { return _texts["BILL_CURRENT_STATUS_HEADER_DETALIZATION"]; } }
		public static string NEED_TO_PAY_HEADER { get { return _texts["NEED_TO_PAY_HEADER"]; } }
		public static string NEED_TO_PAY_VALUE { get { return _texts["NEED_TO_PAY_VALUE"]; } }
		public static string TARIFF_PAYMENT_HEADER { get { return _texts["TARIFF_PAYMENT_HEADER"]; } }
		public static string COMMISSION_VALUE { get { return _texts["COMMISSION_VALUE"]; } }
		public static string BILLING_SUBTOTAL { get { return _texts["BILLING_SUBTOTAL"]; } }
		public static string COMMISSION_FINAL_AMOUNT { get { return _texts["COMMISSION_FINAL_AMOUNT"]; } }
		public static string SOCIAL_LOGIN_HEADER { get { return _texts["SOCIAL_LOGIN_HEADER"]; } }
		public static string SOCIAL_LOGIN_WITH_FACEBOOK { get { return _texts["SOCIAL_LOGIN_WITH_FACEBOOK"]; } }
        public static string SOCIAL_LOGIN_WITH_GOOGLE { get { return _texts["SOCIAL_LOGIN_WITH_GOOGLE"]; } }
		public static string SOCIAL_LOGIN_WITH_VK { get { return _texts["SOCIAL_LOGIN_WITH_VK"]; } }
		public static string SOCIAL_LOGIN_WITH_EMAIL { get { return _texts["SOCIAL_LOGIN_WITH_EMAIL"]; } }
		/// <summary>
		/// The count fills {0} directly; nothing here selects a singular or plural form, unlike the
		/// option texts that append an ending.
		/// </summary>
		public static string PRESENTS_COUNT_IN_MULTICODE_ORDER(int count) { return string.Format(_texts["PRESENTS_COUNT_IN_MULTICODE_ORDER"], count); }
		public static string MULTICODE_POINTS_WIIL_BE_SPENT(int points) { return string.Format(_texts["MULTICODE_POINTS_WIIL_BE_SPENT"], points); }
		public static string MULTICODE_PRESENT_CART_HEADER { get { return _texts["MULTICODE_PRESENT_CART_HEADER"]; } }
		public static string PRESENTS_MULTICODE_LIMIT { get { return _texts["PRESENTS_MULTICODE_LIMIT"]; } }
		public static string CANNOT_USE_MORE_THAN_ONE_PRESENT_MULTICODE { get { return _texts["CANNOT_USE_MORE_THAN_ONE_PRESENT_MULTICODE"]; } }
		public static string CANNOT_USE_MORE_THAT_PRESENTS_MULTICODE { get { return _texts["CANNOT_USE_MORE_THAT_PRESENTS_MULTICODE"]; } }
		public static string NOT_ENOUGH_POINTS_MULTICODE { get { return _texts["NOT_ENOUGH_POINTS_MULTICODE"]; } }
		public static string MULTICODE_EMPTY_CART { get { return _texts["MULTICODE_EMPTY_CART"]; } }
		/// <summary>
		/// The application name read from LpBackend.Instance fills {0} at the time the property is
		/// read.
		/// </summary>
		public static string ANDROID_AUTOSTART_MANAGER_DETECTED_CHECK_SETTINGS { get { return string.Format(_texts["ANDROID_AUTOSTART_MANAGER_DETECTED_CHECK_SETTINGS"], LpBackend.Instance.ApplicationName); } }
		public static string GET_IN_TOUCH_WITH_US { get { return _texts["GET_IN_TOUCH_WITH_US"]; } }
		public static string DONT_ALLOW { get { return _texts["DONT_ALLOW"]; } }
		public static string SELECT_DELIVERY_PAYMENT_TYPE { get { return _texts["SELECT_DELIVERY_PAYMENT_TYPE"]; } }
		public static string DELIVERY_ORDER_PAYMENT { get { return _texts["DELIVERY_ORDER_PAYMENT"]; } }
		public static string FEEDBACK_SEARCH_PLACEHOLDER { get { return _texts["FEEDBACK_SEARCH_PLACEHOLDER"]; } }
		public static string PLEASE_ENTER_FEEDBACK_COMMENT { get { return _texts["PLEASE_ENTER_FEEDBACK_COMMENT"]; } }
		public static string PLEASE_ENTER_FEEDBACK_RATING { get { return _texts["PLEASE_ENTER_FEEDBACK_RATING"]; } }
		public static string FEEDBACK_PLACEHOLDER { get { return _texts["FEEDBACK_PLACEHOLDER"]; } }
		public static string FEEDBACK_OUTLET_PLACEHOLDER { get { return _texts["FEEDBACK_OUTLET_PLACEHOLDER"]; } }
		public static string FEEDBACK_HEADER { get { return _texts["FEEDBACK_HEADER"]; } }
		public static string FEEDBACK_SEARCH_OUTLET_MAP_HEADER { get { return _texts["FEEDBACK_SEARCH_OUTLET_MAP_HEADER"]; } }
		public static string MAP { get { return _texts["MAP"]; } }
		public static string FEEDBACK_ENTER_ADEQUATE_COMMENT { get { return _texts["FEEDBACK_ENTER_ADEQUATE_COMMENT"]; } }
		public static string FEEDBACK_THANK_YOU_MAX_RATING { get { return _texts["FEEDBACK_THANK_YOU_MAX_RATING"]; } }
		public static string FEEDBACK_THANK_YOU_MIN_RATING { get { return _texts["FEEDBACK_THANK_YOU_MIN_RATING"]; } }
		public static string YOUR_CART_IS_EMPTY { get { return _texts["YOUR_CART_IS_EMPTY"]; } }
		public static string YOUR_CART_IS_EMPTY_DETAILS { get { return _texts["YOUR_CART_IS_EMPTY_DETAILS"]; } }
		public static string VIEW_MENU { get { return _texts["VIEW_MENU"]; } }
		public static string ADDRESS_NOT_FOUND { get { return _texts["ADDRESS_NOT_FOUND"]; } }
		public static string MAKE_AN_ORDER { get { return _texts["MAKE_AN_ORDER"]; } }
		public static string ORDER_INFO_HEADER { get { return _texts["ORDER_INFO_HEADER"]; } }
		public static string DELIVERY_TIME_HEADER { get { return _texts["DELIVERY_TIME_HEADER"]; } }
		public static string CATERING_TIME_HEADER { get { return _texts["CATERING_TIME_HEADER"]; } }
		public static string DELIVERY_SERVICE_PHONE { get { return _texts["DELIVERY_SERVICE_PHONE"]; } }
		public static string CATERING_SERVICE_PHONE { get { return _texts["CATERING_SERVICE_PHONE"]; } }
		public static string PICKUP_TIME_HEADER { get { return _texts["PICKUP_TIME_HEADER"]; } }
		public static string ORDER_NUMBER_HEADER_PICK_UP { get { return _texts["ORDER_NUMBER_HEADER_PICK_UP"]; } }
		public static string ORDER_NUMBER_HEADER_DELIVERY { get { return _texts["ORDER_NUMBER_HEADER_DELIVERY"]; } }
		public static string ORDER_NUMBER_HEADER_CATERING { get { return _texts["ORDER_NUMBER_HEADER_CATERING"]; } }
		public static string ORDER_NUMBER_HEADER_EAT_IN { get { return _texts["ORDER_NUMBER_HEADER_EAT_IN"]; } }
		public static string ORDER_NUMBER_HEADER { get { return _texts["ORDER_NUMBER_HEADER"]; } }
		public static string INCOMPLETED_ORDER_FOUND { get { return _texts["INCOMPLETED_ORDER_FOUND"]; } }
		public static string NEW_ORDER { get { return _texts["NEW_ORDER"]; } }
		public static string VIEW_DETAILS { get { return _texts["VIEW_DETAILS"]; } }
		public static string ORDERING_PLACE_NOT_AVAILABLE_SELECT_PICKUP { get { return _texts["ORDERING_PLACE_NOT_AVAILABLE_SELECT_PICKUP"]; } }
		public static string ORDERING_PLACE_NOT_AVAILABLE_NO_PICKUP { get { return _texts["ORDERING_PLACE_NOT_AVAILABLE_NO_PICKUP"]; } }
		public static string ORDERING_ADD_TO_CART { get { return _texts["ORDERING_ADD_TO_CART"]; } }
		public static string DO_REQUIRED { get { return _texts["DO_REQUIRED"]; } }
		public static string ORDERING_PAY_WITH_ANOTHER_CARD { get { return _texts["ORDERING_PAY_WITH_ANOTHER_CARD"]; } }
        /// <summary>
        /// Describes the chosen order time in one of three ways. For a current delivery order it
        /// ignores the time argument and joins the day label and time slot that the zone's controls
        /// have selected. If the time falls on the partner's current weekday, it uses the
        /// ORDERING_TIME_ASAP template. In every other case it writes a short month and day
        /// followed by the formatted time.
        /// </summary>
        public static string ORDERING_TIME_ASAP(DateTime time)
        {
            // Reads the order currently held by the ordering engine; when there is none, the
            // method goes on to the paths that use the time argument.
            var zone = BackendLibrary.Backend.EngineFolder.Engine.Instance.DOEngine.CurrentOrder;
            if (zone != null && zone.IsDelivery())
            {
                int weekIndex;
                // Both the day key and its index come from the zone. weekIndex must be a valid
                // position in the returned values, or ElementAt throws
                // ArgumentOutOfRangeException. The key found here is also the lookup key for the
                // time slots below.
                string weekKey = zone.GetDateControlValues(out weekIndex).ElementAt(weekIndex).Key;

                int selectedTimeDropDown;
                // The time slots are requested for the selected day key, and selectedTimeDropDown
                // must index into the returned list; an index outside it makes the list indexer
                // throw ArgumentOutOfRangeException.
                List<string> time_section = zone.GetTimeControlValues(weekKey, out selectedTimeDropDown);
                string timeStr = time_section[selectedTimeDropDown];

                return weekKey + @", " + timeStr;
            }
            // Only the DayOfWeek values are compared, against LpDateTime.PartnerNow, not the full
            // dates; when they are equal the time of day is shown through the ASAP template.
            if (time.DayOfWeek == BackendLibrary.Backend.EngineFolder.LpDateTime.PartnerNow.DayOfWeek)
            {
                return string.Format(_texts["ORDERING_TIME_ASAP"], BackendLibrary.Backend.EngineFolder.LpDateTime.TimeToStringCurrentFormat(time.TimeOfDay));
            }
            // "MMM d" uses the current culture's abbreviated month names. For example, with an
            // English culture, 5 March at 14:30 gives "Mar 5, " followed by 14:30 as
            // TimeToStringCurrentFormat renders it.
            return time.ToString("MMM d") + @", " + BackendLibrary.Backend.EngineFolder.LpDateTime.TimeToStringCurrentFormat(time.TimeOfDay);
        }
        /// <summary>
        /// This overload of FormatAmount receives a decimal, whereas VALIDATION_SCREEN_AMOUNT
        /// passes it a string; the formatted price becomes {0}.
        /// </summary>
        public static string FREE_MODIFIERS_PRICE_HEADER(decimal price) { return string.Format(_texts["FREE_MODIFIERS_PRICE_HEADER"], TorriDor.PaymentModule.FormatAmount(price)); }
		/// <summary>
		/// Picks the noun ending from the count: exactly 1 takes DO_ONE_OPTION_ENDING, and any
		/// other value, including 0, takes DO_MANY_OPTIONS_ENDING. For example, count = 3 gives the
		/// template {0} = 3 and {1} = the many-options ending.
		/// </summary>
		public static string FREE_MODIFIERS_QUANTITY_HEADER(int count) { 
            string modifiersEnding = count == 1 ? DO_ONE_OPTION_ENDING : DO_MANY_OPTIONS_ENDING;
            return string.Format(_texts["FREE_MODIFIERS_QUANTITY_HEADER"], count, modifiersEnding); }
        /// <summary>
        /// Only the item's Title is used; it fills {0} of the delete-confirmation template.
        /// </summary>
        public static string DELETE_POSITION_FROM_CART(TorriDor.DOCartPosition item) { return string.Format(_texts["DELETE_POSITION_FROM_CART"], item.Title); }
		/// <summary>
		/// Placeholder order differs from FREE_MODIFIERS_QUANTITY_HEADER: here the title is {0},
		/// the limit {1} and the ending {2}. The ending is singular only when max is exactly 1.
		/// </summary>
		public static string ORDERING_MAX_OPTIONS(int max, string title) { string pluralOptionsEnding = max == 1 ? DO_ONE_OPTION_ENDING : DO_MANY_OPTIONS_ENDING; return string.Format(_texts["ORDERING_MAX_OPTIONS"], title, max, pluralOptionsEnding); }
		/// <summary>
		/// The same layout as ORDERING_MAX_OPTIONS, with the title as {0}, the minimum as {1} and
		/// the ending as {2}; a minimum of 0 takes the many-options ending.
		/// </summary>
		public static string ORDERING_MIN_OPTIONS(int min, string title) { string pluralOptionsEnding = min == 1 ? DO_ONE_OPTION_ENDING : DO_MANY_OPTIONS_ENDING; return string.Format(_texts["ORDERING_MIN_OPTIONS"], title, min, pluralOptionsEnding); }
		/// <summary>
		/// This and DO_MANY_OPTIONS_ENDING are word endings that the option-count methods above
		/// attach to their messages, besides being readable on their own.
		/// </summary>
		public static string DO_ONE_OPTION_ENDING { get { return _texts["DO_ONE_OPTION_ENDING"]; } }
        public static string START_NOW { get { return _texts["START_NOW"]; } }
		public static string DO_MANY_OPTIONS_ENDING { get { return _texts["DO_MANY_OPTIONS_ENDING"]; } }
		public static string ORDERING_NOT_AVAILABLE_THIS_AREA { get { return _texts["ORDERING_NOT_AVAILABLE_THIS_AREA"]; } }
		public static string ORDERING_TIME_LATER { get { return _texts["ORDERING_TIME_LATER"]; } }
		public static string ORDERING_CART_HEADER { get { return _texts["ORDERING_CART_HEADER"]; } }
		public static string ORDERING_DATE { get { return _texts["ORDERING_DATE"]; } }
		public static string ORDER_TIME { get { return _texts["ORDER_TIME"]; } }
		public static string ORDERING_TIME { get { return _texts["ORDERING_TIME"]; } }
		public static string ORDERING_PAY_WITH_CARD_HEADER { get { return _texts["ORDERING_PAY_WITH_CARD_HEADER"]; } }
		public static string CHECKOUT_HEADER { get { return _texts["CHECKOUT_HEADER"]; } }
		public static string CHECKOUT_DELIVERY_TIME { get { return _texts["CHECKOUT_DELIVERY_TIME"]; } }
		public static string CHECKOUT_PICKUP_TIME { get { return _texts["CHECKOUT_PICKUP_TIME"]; } }
		public static string ORDERING_NOT_ENOUGH_POINTS { get { return _texts["ORDERING_NOT_ENOUGH_POINTS"]; } }
		public static string DO_DELIVERY_FEE { get { return _texts["DO_DELIVERY_FEE"]; } }
		public static string DO_CATERING_FEE { get { return _texts["DO_CATERING_FEE"]; } }
		public static string DO_TAX { get { return _texts["DO_TAX"]; } }
		public static string DO_TIP { get { return _texts["DO_TIP"]; } }
		public static string DO_SUBTOTAL { get { return _texts["DO_SUBTOTAL"]; } }
		public static string DISCOUNT { get { return _texts["DISCOUNT"]; } }
		public static string DO_TOTAL { get { return _texts["DO_TOTAL"]; } }
		public static string DO_ADDRESS_DETAILS { get { return _texts["DO_ADDRESS_DETAILS"]; } }
		public static string LOGIN_USING_HEADER { get { return _texts["LOGIN_USING_HEADER"]; } }
		
        /// <summary>
        /// Expresses the time left before closing in whole minutes, placed at {0}.
        /// </summary>
        public static string TO_BE_CLOSED_AT(TimeSpan interval) 
        {
            // The cast truncates toward zero, so fractions of a minute are dropped. For example, 1
            // h 30 min 45 s has TotalMinutes 90.75 and becomes 90, and an interval of 30 seconds
            // becomes 0.
            int minutes = (int)interval.TotalMinutes;
            return string.Format(_texts["TO_BE_CLOSED_AT"], minutes);
        }

        /// <summary>
        /// Builds the deferred-processing message for a zone. It asks the zone for its date choices
        /// and the selected key, finds the date for that key, and takes the zone's working-day
        /// entry for that date's weekday. {0} is the selected day label in lower case and {1} is
        /// the opening time from that entry's From(zone).
        /// </summary>
        public static string WE_WILL_PROCESS_YOUR_ORDER_LATER(BaseDOZone zone)
        {
            var template = _texts["WE_WILL_PROCESS_YOUR_ORDER_LATER"];
            string selectedKey;
            // This overload of GetDateControlValues returns the selected entry's key as a string,
            // whereas ORDERING_TIME_ASAP uses the one that returns an index.
            var dates = zone.GetDateControlValues(out selectedKey);
            // Searches the keys for one equal to selectedKey; when it is present the result equals
            // selectedKey, and it is then used to index the dates.
            var date = dates.Keys.ToList().FirstOrDefault(arg => arg == selectedKey);
            DateTime selectedDate = dates[date];
            // Matches on the weekday only, taking the first working-day entry whose Day equals the
            // selected date's DayOfWeek.
            var day = zone.WorkingDays.FirstOrDefault(arg => arg.Day == selectedDate.DayOfWeek);
            // The try covers the preferred formatter and the final string.Format together, so an
            // exception from either of them leads to the fixed-pattern fallback.
            try
            {
                var time = BackendLibrary.Backend.EngineFolder.LpDateTime.TimeToStringCurrentFormat(day.From(zone));
                return string.Format(template, selectedKey.ToLower(), time);
            }
            catch
            {
                // The fallback calls day.From(zone) again and formats it as "hh\:mm", so 9 hours 5
                // minutes is shown as "09:05". The day label is lower-cased with ToLower, which
                // follows the current culture.
                return string.Format(template, selectedKey.ToLower(), day.From(zone).ToString("hh\\:mm"));
            }
            
        }

        public static string DELIVERY_SERVICE_IS_CLOSED
        {
            get { return _texts["DELIVERY_SERVICE_IS_CLOSED"]; }
        }

        /// <summary>
        /// Follows the same steps as WE_WILL_PROCESS_YOUR_ORDER_LATER but with its own template:
        /// {0} is the lower-cased selected day and {1} is that weekday's opening time. A change to
        /// how the date or time is chosen there needs the same change here.
        /// </summary>
        public static string WE_CANNOT_PROCESS_YOUR_ORDER(BaseDOZone zone)
        {
            var template = _texts["WE_CANNOT_PROCESS_YOUR_ORDER"];
            string selectedKey;
            var dates = zone.GetDateControlValues(out selectedKey);
            var date = dates.Keys.ToList().FirstOrDefault(arg => arg == selectedKey);
            DateTime selectedDate = dates[date];
            var day = zone.WorkingDays.FirstOrDefault(arg => arg.Day == selectedDate.DayOfWeek);
            try
            {
                var time = BackendLibrary.Backend.EngineFolder.LpDateTime.TimeToStringCurrentFormat(day.From(zone));
                return string.Format(template, selectedKey.ToLower(), time);
            }
            catch
            {
                return string.Format(template, selectedKey.ToLower(), day.From(zone).ToString("hh\\:mm"));
            }
        }
        
        /// <summary>
        /// Fills {0} with the earliest and {1} with the latest selectable time, both formatted
        /// through LpDateTime.TimeToStringCurrentFormat when that succeeds.
        /// </summary>
        public static string DO_CANNOT_SELECT_DATE_TIME(TimeSpan minTime, TimeSpan maxTime)
        {
            try
            {
                string localTimeFrom = BackendLibrary.Backend.EngineFolder.LpDateTime.TimeToStringCurrentFormat(minTime);
                string localTimeTo = BackendLibrary.Backend.EngineFolder.LpDateTime.TimeToStringCurrentFormat(maxTime);
                return string.Format(_texts["DO_CANNOT_SELECT_DATE_TIME"], localTimeFrom, localTimeTo);
            }
            catch
            {
                // Used when the preferred formatting throws. TimeSpan's "hh" shows only the hours
                // component, 00 to 23, so 8 h 30 min becomes "08:30" and a span of 1 day 2 hours
                // becomes "02:00", with the day dropped.
                return string.Format(_texts["DO_CANNOT_SELECT_DATE_TIME"], minTime.ToString("hh\\:mm"), maxTime.ToString("hh\\:mm"));
            }
            
        }
		public static string DO_PRESENT_WAS_ADDED_TO_ORDER_SELECT_PROCESS { get { return _texts["DO_PRESENT_WAS_ADDED_TO_ORDER_SELECT_PROCESS"]; } }
		public static string DO_PRESENT_WAS_ADDED_TO_ORDER { get { return _texts["DO_PRESENT_WAS_ADDED_TO_ORDER"]; } }
		public static string FREE { get { return _texts["FREE"]; } }
		public static string DO_NOT_AVAILABLE_ANDROID { get { return _texts["DO_NOT_AVAILABLE_ANDROID"]; } }
		public static string PAY_WITH_NEW_CARD { get { return _texts["PAY_WITH_NEW_CARD"]; } }
		public static string DO_REDEEM_PRESEN_IN_ORDER_HEADER { get { return _texts["DO_REDEEM_PRESEN_IN_ORDER_HEADER"]; } }
		public static string DO_REDEEM_PRESEN_IN_ORDER_DESCRIPTION { get { return _texts["DO_REDEEM_PRESEN_IN_ORDER_DESCRIPTION"]; } }
		public static string DO_REDEEM_PRESEN_NOW_HEADER { get { return _texts["DO_REDEEM_PRESEN_NOW_HEADER"]; } }
		public static string DO_REDEEM_PRESEN_NOW_DESCRIPTION { get { return _texts["DO_REDEEM_PRESEN_NOW_DESCRIPTION"]; } }
		public static string DO_HINT_HEADER { get { return _texts["DO_HINT_HEADER"]; } }
		public static string DO_HINT_DESCRIPTION { get { return _texts["DO_HINT_DESCRIPTION"]; } }
		public static string DO_REDEEM_PRESENT_TITLE { get { return _texts["DO_REDEEM_PRESENT_TITLE"]; } }
		public static string MODIFIERS_WERE_NOT_ADDED { get { return _texts["MODIFIERS_WERE_NOT_ADDED"]; } }
		/// <summary>
		/// C# names cannot start with a digit, so DAY1, DAY2 and DAY5 read the keys "1DAY", "2DAYS"
		/// and "5DAYS"; the property name and the key differ here, unlike in most members.
		/// </summary>
		public static string DAY1 { get { return _texts["1DAY"]; } }
		public static string DAY2 { get { return _texts["2DAYS"]; } }
		public static string DAY5 { get { return _texts["5DAYS"]; } }
		public static string HOUR1 { get { return _texts["HOUR1"]; } }
		public static string HOUR2 { get { return _texts["HOUR2"]; } }
		public static string HOUR5 { get { return _texts["HOUR5"]; } }
		public static string MINUTES1 { get { return _texts["MINUTES1"]; } }
		public static string SOON { get { return _texts["SOON"]; } }
		public static string DO_CANNOT_CREATE_ORDER_INTEGRATION_ERROR { get { return _texts["DO_CANNOT_CREATE_ORDER_INTEGRATION_ERROR"]; } }
		public static string NEED_HELP { get { return _texts["NEED_HELP"]; } }
		public static string POINTS { get { return _texts["POINTS"]; } }
		public static string COPIED { get { return _texts["COPIED"]; } }
		public static string DONATION_TOTAL { get { return _texts["DONATION_TOTAL"]; } }
		/// <summary>
		/// The phone number is inserted as {0} exactly as given; nothing here formats or checks it.
		/// </summary>
		public static string DO_CALL_SUPPORT(string phoneNmber) { return string.Format(_texts["DO_CALL_SUPPORT"], phoneNmber); }
		/// <summary>
		/// The price arrives as a finished string and becomes {0}; any currency formatting happens
		/// before this call.
		/// </summary>
		public static string DO_FROM_PRICE(string price) { return string.Format(_texts["DO_FROM_PRICE"], price); }
		public static string EDIT_USER_PHOTO_QUESTION { get { return _texts["EDIT_USER_PHOTO_QUESTION"]; } }
		public static string CHANGE_PHOTO_ACTION { get { return _texts["CHANGE_PHOTO_ACTION"]; } }
		public static string DELETE_PHOTO_ACTION { get { return _texts["DELETE_PHOTO_ACTION"]; } }
		public static string DELIVERY_SUCCESS { get { return _texts["DELIVERY_SUCCESS"]; } }
		public static string DONATE { get { return _texts["DONATE"]; } }
		public static string DONATION_HEADER { get { return _texts["DONATION_HEADER"]; } }
		public static string DISCOUNT_WILL_BE_APPLIED_TO_ORDER_IN_CHECKOUT { get { return _texts["DISCOUNT_WILL_BE_APPLIED_TO_ORDER_IN_CHECKOUT"]; } }
		public static string MENU_SLIDESHOW_SECTION_ACTION_TEXT { get { return _texts["MENU_SLIDESHOW_SECTION_ACTION_TEXT"]; } }
		public static string PWP_SLIDESHOW_SECTION_ACTION_TEXT { get { return _texts["PWP_SLIDESHOW_SECTION_ACTION_TEXT"]; } }
		public static string DC_SLIDESHOW_SECTION_ACTION_TEXT { get { return _texts["DC_SLIDESHOW_SECTION_ACTION_TEXT"]; } }
		public static string BC_SLIDESHOW_SECTION_ACTION_TEXT { get { return _texts["BC_SLIDESHOW_SECTION_ACTION_TEXT"]; } }
		public static string CANNOT_APPLY_DISCOUNT_TO_ORDER_GIFTS_ALREADY_EXIST { get { return _texts["CANNOT_APPLY_DISCOUNT_TO_ORDER_GIFTS_ALREADY_EXIST"]; } }
		public static string CANNOT_APPLY_GIFT_TO_ORDER_DISCOUNT_ALREADY_EXIST { get { return _texts["CANNOT_APPLY_GIFT_TO_ORDER_DISCOUNT_ALREADY_EXIST"]; } }
		public static string EATIN_PROCESS_SHORT_DESCRIPTION { get { return _texts["EATIN_PROCESS_SHORT_DESCRIPTION"]; } }
		public static string PICKUP_PROCESS_SHORT_DESCRIPTION { get { return _texts["PICKUP_PROCESS_SHORT_DESCRIPTION"]; } }
		public static string DELIVERY_PROCESS_SHORT_DESCRIPTION { get { return _texts["DELIVERY_PROCESS_SHORT_DESCRIPTION"]; } }
		public static string DO_PROCESS_CHOOSE_MESSAGE_TITLE { get { return _texts["DO_PROCESS_CHOOSE_MESSAGE_TITLE"]; } }
		/// <summary>
		/// Like the other process descriptions above it, this is a plain lookup of its own key in
		/// the current source.
		/// </summary>
		public static string CATERING_PROCESS_SHORT_DESCRIPTION { get { return _texts["CATERING_PROCESS_SHORT_DESCRIPTION"]; } }
    }
}
