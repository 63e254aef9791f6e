using Android.Widget;

namespace Frontend.Helpers
{
    /// <summary>
    /// Consts class, holds all setting/constants that needed in core methods
    /// </summary>
    public static class Consts
    {
        #region Parents
        /// <summary>
        /// The key string differs from the constant's name, so always use this constant rather than
        /// a literal guessed from the name. All values here are const and get copied into callers
        /// at compile time, so changing one means rebuilding every assembly that uses it.
        /// </summary>
        public const string FlagWillShowLaterButtonOnPersonalInfo = "FLAG_EXIT_APPLICATION"; 
        #endregion

        #region Keys for bundle

        /// <summary>
        /// Each string is a key: one screen stores a value under it and another reads it back. Both
        /// sides must use the same constant, and no two keys may share a string, or one value
        /// replaces the other.
        /// </summary>
        public const string NeedToShowSumInput = "NEED_TO_SHOW_SUM_INPUT";
        public const string SumInputAmount = "SUM_INPUT_AMOUNT";
        public const string Amount = "AMOUNT";
        public const string Description = "DESCRIPTION";
        public const string IsSumEditable = "IS_SUM_EDITABLE";
        public const string IsSucceeded = "IS_SUCCEEDED";
        public const string RestoreAccountActivityQuestionId = "RESTORE_ACCOUNT_ACTIVITY_QUESTION_ID";
        public const string RestoreAccountActivityText = "RESTORE_ACCOUNT_ACTIVITY_TEXT";
        /// <summary>
        /// The key ends in IS_TECHSUPPORT while the constant says Type. Only the string counts, so
        /// changing it means changing every writer and reader at once.
        /// </summary>
        public const string RestoreAccountActivityType = "RESTORE_ACCOUNT_ACTIVITY_IS_TECHSUPPORT";
        public const string RestoreAccountActivityNotRememberButtonOption = "RESTORE_ACCOUNT_ACTIVITY_NOT_REMEMBER_BUTTON_OPTION";
        public const string PhoneConfirmationEnterPhoneActivityText = "PHONE_CONFIRMATION_ENTER_PHONE_ACTIVITY_TEXT";
        public const string UpdateType = "UPDATE_TYPE";
        public const string CardId = "CARD_ID";
        public const string SectionId = "SECTION_ID";
        public const string CouponType = "COUPON_TYPE";
        public const string NeedToShowQrcode = "NEED_TO_SHOW_QRCODE";
        public const string DigitalValidationCode = "DIGITAL_VALIDATION_CODE";
        public const string TextToShowOnValidationScreen = "TEXT_TO_SHOW_ON_VALIDATION_SCREEN";
        public const string ValidationSum = "VALIDATION_SUM";
        public const string MultibrandType = "MULTIBRAND_TYPE";
        public const string WithLocation = "WITH_LOCATION";
        public const string ScreenType = "SCREEN_TYPE";
        public const string ImageId = "IMAGE_ID";
        public const string ItemId = "ITEM_ID";
        public const string Email = "EMAIL";
        public const string GiftCertificateParams = "GIFT_CERTIFICATE_PARAMS";
        public const string OutletLatitude = "OUTLET_LATITUDE";
        public const string OutletLongitude = "OUTLET_LONGITUDE";
        public const string OutletName = "OUTLET_NAME";
        /// <summary>
        /// The spelling "ADRESS" is part of the key, so correcting it changes the key.
        /// </summary>
        public const string OutletAdress = "OUTLET_ADRESS";
        public const string OutletPhones = "OUTLET_PHONES";
        public const string OutletPhonesToShow = "OUTLET_PHONES_TO_SHOW";
        public const string OutletMetroStations = "OUTLET_METRO_STATIONS";
        public const string OutletOpeningHours = "OUTLET_OPENING_HOURS";
        public const string DeliveryCategoryId = "DELIVERY_CATEGORY_ID";
        public const string DeliveryMenuItemId = "DELIVERY_MENU_ITEM_ID";
        public const string LpImage = "LP_IMAGE";
        public const string HintBonusAmount = "HINT_BONUS_AMOUNT";
        public const string HintPresentPrice = "HINT_PRESENT_PRICE";
        public const string HintPresentText = "HINT_PRESENT_TEXT";
        public const string HintPresentText2 = "HINT_PRESENT_TEXT2";
        public const string HintPresentId = "HINT_PRESENT_ID";
        #endregion

        #region Message Codes
        /// <summary>
        /// Keep these codes distinct, since two equal codes cannot be told apart. They start at 100
        /// and so overlap the DialogIds server-message ids 100–105, but they are a separate set and
        /// must not be compared with dialog ids.
        /// </summary>
        public const int UpdateProgressBar = 100;
        public const int ShowDialog = 101;
        public const int UpdateScreen = 102;
        public const int UpdatePreviewImage = 103;
        public const int UpdateCouponScreen = 104;
        public const int DelayedMessageDialogFragment = 105;
        public const int DelayedComplexDialogFragment = 106;
        public const int UpdateCategoryPreviewImage = 107;
        public const int UpdateItemPreviewImage = 108;
        public const int UpdateSubsectionPreviewImage = 109;
        public const int UpdateItemImage = 110;
        public const int UpdateDeliveryCartScreen = 111;
        public const int ShowProgressCircle = 112;
        public const int RemoveProgressCircle = 113;
        public const int GooglePlayUserRecoverableError = 114;
        public const int DelayedOnSpecialValidationScreenClosed = 115;
        public const int SwitchValidationScreenType = 116;
        public const int EditTextErrorHighlight = 117;
        public const int UpdateDOCategoryPreviewImage = 118;
        public const int UpdateDOPositionPreviewImage = 119;
        public const int UpdateBankCardsList = 120;
		#endregion

		#region Type
        /// <summary>
        /// Only 1 and 2 are defined, so 0 matches neither type.
        /// </summary>
        public const int TypeDigitalCode = 1;
        public const int TypeQrCode = 2;
        #endregion

        #region Dialog fragment keys
        /// <summary>
        /// DialogFragmentDialogId ("DIALOG_FRAGMENT_DIALOG_ID") and DialogId ("DIALOG_ID_BUTTON")
        /// below are different keys. A value stored under one is not found under the other.
        /// </summary>
        public const string DialogFragmentDialogId = "DIALOG_FRAGMENT_DIALOG_ID";
        public const string DialogFragmentDialogMessage = "DIALOG_FRAGMENT_DIALOG_MESSAGE";
        public const string DialogFragmentDialogMessageId = "DIALOG_FRAGMENT_DIALOG_MESSAGE_ID";
        public const string DialogFragmentDialogPositiveButton = "DIALOG_FRAGMENT_DIALOG_POSITIVE_BUTTON";
        public const string DialogFragmentDialogNeutralButton = "DIALOG_FRAGMENT_DIALOG_NEUTRAL_BUTTON";
        public const string DialogFragmentDialogNegativeButton = "DIALOG_FRAGMENT_DIALOG_NEGATIVE_BUTTON";
        public const string DialogFragmentAdditionalInfo = "DIALOG_FRAGMENT_DIALOG_ADDITIONAL_INFO";
        public const string ProgressDialogText = "PROGRESS_DIALOG_TEXT";
        public const string ProgressScreenType = "PROGRESS_DIALOG_SCREEN_TYPE";
        public const string ErrorHighlightText = "ERROR_HIGHLIGHT_TEXT";
        public const string ErrorHighlightType = "ERROR_HIGHLIGHT_TYPE";

        public const string DialogFragmentRateElement = "DIALOG_FRAGMENT_RATE_ELEMENT";
        public const string DialogFragmentInputElement = "DIALOG_FRAGMENT_INPUT_ELEMENT";
        public const string DialogFragmentCheckBoxElement = "DIALOG_FRAGMENT_CHECKBOX_ELEMENT";
        public const string DialogFragmentPointsElement = "DIALOG_FRAGMENT_POINTS_ELEMENT";
        #endregion

        #region Slideshow fragment
        public const string SlideshowFragmentElementId = "SLIDESHOW_FRAGMENT_ELEMENT_ID";
        #endregion
        #region Tags
        /// <summary>
        /// Tag numbers must stay distinct, or a value stored under one tag replaces another.
        /// </summary>
        public const int TagForViewRefs = 0;
        public const int TagForCouponId = 1;
        public const int TagForQuestionId = 2;
        public const int TagForQuestionType = 3;
        #endregion

        #region Bundle keys
        /// <summary>
        /// This is a second key set, separate from the dialog fragment keys. PositiveButton
        /// ("POSITIVE_BUTTON") and DialogFragmentDialogPositiveButton are different keys, so writer
        /// and reader must pick the same one.
        /// </summary>
        public const string MessageText = "MESSAGE_TEXT";
        public const string PositiveButton = "POSITIVE_BUTTON";
        public const string NeutralButton = "NEUTRAL_BUTTON";
        public const string NegativeButton = "NEGATIVE_BUTTON";
        public const string DialogId = "DIALOG_ID_BUTTON";
        public const string MessageAdditionalInfo = "MESSAGE_ADDITIONAL_INFO";
        public const string MessageUrl = "MESSAGE_URL";
        public const string MessagePhone = "MESSAGE_PHONE";
        public const string MessagePoints = "MESSAGE_POINTS";
        public const string MessagePointsWord = "MESSAGE_POINTS_WORD";
        public const string MessageCardId = "MESSAGE_CARD_ID";
        public const string MessageAmount = "MESSAGE_AMOUNT";
        public const string MessageId = "MESSAGE_ID";
        public const string PresentId = "PRESENT_ID";
        public const string MessageMultiplier = "MESSAGE_MULTIPLIER";
        public const string TimeDialogHour = "TIME_DIALOG_HOUR";
        public const string TimeDialogMinute = "TIME_DIALOG_MINUTE";
        public const string DoHintRect = "DO_HINT_RECT";
        public const string DoHintDescriptionHeight = "DO_HINT_DESCRIPTION_HEIGHT";
        public const string MessageRateBarElement = "MESSAGE_RATE_BAR_ELEMENT";
        public const string MessageEditTextElement = "MESSAGE_EDIT_TEXT_ELEMENT";
        public const string MessageCheckboxElementText = "MESSAGE_CHECKBOX_ELEMENT_TEXT";
        public const string MessagePointsElement = "MESSAGE_POINTS_ELEMENT";
        public const string SocialPostUrl = "SOCIAL_POST_URL";
        public const string SocialPostMessage = "SOCIAL_POST_MESSAGE";
        /// <summary>
        /// The constant name drops the t, but the key is SOCIAL_POST_GROUP_ID.
        /// </summary>
        public const string SocialPosGroupId = "SOCIAL_POST_GROUP_ID";
        public const string IsSecuredUrl = "IS_SECURED";
        public const string PageContent = "PAGE_CONTENT";
        public const string PageNeedToRememberCard = "NEED_TO_REMEMBER_CARD";
        public const string PageUrl = "PAGE_URL";
        public const string WillShowButtonOnWelcomeScreen = "WILL_SHOW_BUTTON_ON_WELCOME_SCREEN";
        /// <summary>
        /// The spelling "ENTRING" is part of the key, so correcting it changes the key.
        /// </summary>
        public const string ScreenEntringType = "SCREEN_ENTRING_TYPE"; 
        #endregion

        #region New v4.0 dialog ids
        /// <summary>
        /// These ids 1–12 reuse numbers already taken in DialogIds, e.g. 1 is both OK_MESSAGE and
        /// NO_INTERNET. An id means nothing without knowing which set it came from.
        /// </summary>
        public class NewDialogIds
        {
            public const int OK_MESSAGE = 1;
            public const int OK_CANCEL_MESSAGE = 2;
            public const int ENTER_PROMOCODE_MESSAGE = 3;
            public const int LEAVE_FEEDBACK_AFTER_BC_MESSAGE = 4;
            public const int SELECTION_MESSAGE = 5;
            public const int ASK_TO_RATE_APP_MESSAGE = 6;
            public const int POINTS_ONLY_MESSAGE = 7;
            public const int SMS_DONATION_MESSAGE = 8;
            public const int MAKE_VK_POST = 9;
            public const int MAKE_FB_POST = 10;
            public const int MAKE_TW_POST = 11;
            public const int MAKE_OD_POST = 12;
        } 
        #endregion

        #region v3.0 DialogIds
        /// <summary>
        /// Ids are not contiguous. 2 and 35–39 are unused, 40–47 are hints, 50 is the web view,
        /// 60–61 are selection dialogs, and 100–105 are messages built from server text.
        /// </summary>
        public class DialogIds
        {
            /// <summary>
            /// (EN) Message about loading internet during registration, should be replaced on screen
            /// </summary>
            public const int REGISTRATION_NO_NETWORK = 0;
            /// <summary>
            /// (EN) There is no internet in the device
            /// (RU) Отсутсвует подключение к интернету
            /// </summary>
            public const int NO_INTERNET = 1;
            /// <summary>
            /// (EN) You should force update to current version
            /// (RU) Необходимо обновить версию приложения
            /// </summary>
            public const int FORCE_UPDATE = 3;
            /// <summary>
            /// (EN) There is new version in the market, polite update dialog
            /// (RU) Доступна новая версия приложения
            /// </summary>
            public const int POLITE_UPDATE = 4;
            /// <summary>
            /// (EN) Error in code logic that needed restarting the App
            /// (RU) Ошибка в логике приложения, необходимо его перезапустить
            /// </summary>
            public const int NEED_RESTART = 5;
            /// <summary>
            /// (EN) Something went wrong, say something nice
            /// (RU) В приложении что-то пошло не так и нужно сказать что-то доброе/хорошее
            /// </summary>
            public const int FIRST_LAUNCH_EPIC_FUCKUP = 6;
            /// <summary>
            /// (EN) You should wait till you can use welcome present
            /// (RU) Необходимо подождать, когда можно будет использовать приветственный подарок
            /// </summary>
            public const int EARLY_TO_USE_WELCOME_PRESENT = 7;
            /// <summary>
            /// (EN) There is no enough points to use this coupon
            /// (RU) На счету недостаточно баллов для использования купона
            /// </summary>
            public const int NOT_ENOUGH_POINTS = 8;
            /// <summary>
            /// (EN) Before showing code dialog => response from gate server about successfully subscribing
            /// (RU) Перед диалогом с кодом => ответ от gate сервера об успешной подписке
            /// </summary>
            public const int BEFORE_SHOW_PRESENT_QRCODE = 9;
            /// <summary>
            /// (EN) Price on POS is wrong
            /// (RU) Цена на POS неправильная
            /// </summary>
            public const int WRONG_PRICE = 10;
            /// <summary>
            /// (EN) Ended codes dialog
            /// (RU) Закончились коды диалог (закрывает диалог при нажатии "Да")
            /// </summary>
            public const int ENDED_CODES_DIALOG = 11;
            /// <summary>
            /// (EN) Error message in log, when there is no access to SD card
            /// (RU) Ошибка при записи лога, когда нет доступа к SD карте
            /// </summary>
            public const int DEBUG_LOG_MEDIA_NOT_MOUNTED = 12;
            /// <summary>
            /// (EN) Error in log, when there is no specified reason
            /// (RU) Ошибка в log, когда нет конкретики
            /// </summary>
            public const int DEBUG_LOG_UNEXPECTED_ERROR = 13;
            /// <summary>
            /// (EN) When we show dialog with birthday field
            /// (RU) Диалог при вводе дня рождения
            /// </summary>
            public const int BIRTHDAY_INPUT_DIALOG = 14;
            /// <summary>
            /// (EN) Invite friend dialog
            /// (RU) Пригласить друга диалог
            /// </summary>
            public const int INVITE_FRIEND_CLICKED = 15;
            /// <summary>
            /// (EN) In push notification there is a socials url, and we found that there is no vk application on device
            /// (RU) В пушах содержатся ссылки на наши соц. группы, и мы узнаем, что приложения vk на телефоне нет
            /// </summary>
            public const int VK_APP_NOT_FOUND = 16;
            /// <summary>
            /// (EN) User restored something from his backup, so we need to restart app.
            /// (RU) Пользователь воссоздался из резервной версии, нужно перезапустить приложение
            /// </summary>
            public const int NEED_RESTART_AFTER_WIPE = 17;
            /// <summary>
            /// (EN) Beeline internet message and close button
            /// </summary>
            public const int BEELINE_INTERNET = 18;
            /// <summary>
            /// (EN) Check connection settings message and button (settings)
            /// (RU) Проверьте настройки подключения к сети интернет
            /// </summary>
            public const int CHECK_CONNECTION_SETTINGS = 19;
            /// <summary>
            /// (EN) We use service (gate or external), and it is unavailable now
            /// (RU) Временные проблемы в связи с недоступностью сервиса
            /// </summary>
            public const int FIRST_LAUNCH_SERVICE_UNAVAILABLE = 20;
            /// <summary>
            /// (EN) Validation screen destroyed without coupon validation, should we leave dialog (No and Yes)
            /// (RU) Экран активации карты был закрыт без активации, выйти с экрана и отменить действие
            /// </summary>
            public const int PRESENT_VALIDATION_SCREEN_LEAVE = 21;
            /// <summary>
            /// (EN) Leave feedback dialog
            /// (RU) Оставить отзыв
            /// </summary>
            public const int LEAVE_FEEDBACK = 22;
            /// <summary>
            /// (EN) OBSOLLETE
            /// </summary>
            public const int LEAVE_MARKET_FEEDBACK = 23;
            /// <summary>
            /// (EN) Validate gift certificate: is serie/number correct?
            /// (RU) Подтвердить выбранный подарок
            /// </summary>
            public const int REDEEM_REMOTE_PRESENT = 24;
            /// <summary>
            /// (EN) Gift certificate was successfully valitaed, close activity
            /// (RU) Подарок подтвержден, закроем экран
            /// </summary>
            public const int REDEEM_REMOTE_PRESENT_SUCCESS = 25;
            /// <summary>
            /// (EN) Generic text only message, three buttons: positive, neutral and negative
            /// (RU) Сообщение с текстом и тремя кнопками: полож, нейтр и негат
            /// </summary>
            public const int TEXT_ONLY = 26;
            /// <summary>
            /// (EN) Proceed Pay With Points
            /// (RU) Оплатить баллами
            /// </summary>
            public const int PROCEED_PAY_WITH_POINTS = 27;
            /// <summary>
            /// (EN) Pay with points validation screen destroyed without point, should we leave dialog (No and Yes)
            /// (RU) Экран активации карты был закрыт без активации, выйти с экрана и отменить действие
            /// </summary>
            public const int PAY_WITH_POINTS_VALIDATION_SCREEN_LEAVE = 28;
            /// <summary>
            /// (EN) Enter promocode message
            /// (RU) Сообщение с подтверждением введенного промо кода
            /// </summary>
            public const int PROMOCODE_ENTER_MESSAGE = 29;
            /// <summary>
            /// (EN) Wrong promocode message
            /// (RU) Сообщение о том, что введен неправильный промо код
            /// </summary>
            public const int PROMOCODE_WRONG_MESSAGE = 30;
            /// <summary>
            /// (EN) Ask for promocode dialog
            /// (RU) Пришлите мне промо код диалог
            /// </summary>
            public const int PROMOCODE_ASK_MESSAGE = 31;
            /// <summary>
            /// (EN) Warning dialog about low free space
            /// (RU) Мало свободного места
            /// </summary>
            public const int LOW_SPACE_MESSAGE = 32;
            /// <summary>
            /// (EN) Beeline internet message, when app is already opened
            /// </summary>
            public const int BEELINE_INTERNET_NOT_FIRST_LAUNCH = 33;
            /// <summary>
            /// (EN) Restore account fragment
            /// (RU) Фрагмент для восстановления аккаунта
            /// </summary>
            public const int RESTORE_ACCOUNT_FRAGMENT = 34;
            /// <summary>
            /// (EN) Hint "how to get present on main screen"
            /// </summary>
            public const int HINT_BONUSCARD_MAINSCREEN = 40;
            /// <summary>
            /// (EN) Hint "get electronic bonus for your first purchase" on main screen
            /// </summary>
            public const int HINT_FIRST_PRESENT_MAINSCREEN = 41;
            /// <summary>
            /// (EN) Hint "how to use electronic bonus?"
            /// (RU) Подсказка "как использовать электронный бонус?".
            /// </summary>
            public const int HINT_BONUSCARD_SUM_SCREEN = 42;
            /// <summary>
            /// (EN) Hint "where I need to present this code?" on present validation screen
            /// </summary>
            public const int HINT_EXIT_PRESENT_VALIDATION_SCREEN = 43;
            /// <summary>
            /// (EN) Hint "how to get present on pay with points screen"
            /// </summary>
            public const int HINT_POINTS_PRESENT_SCREEN = 44;
            /// <summary>
            /// (EN) Hint how to get present on presents screen
            /// </summary>
            public const int HINT_GET_PRESENT_SCREEN = 45;
            /// <summary>
            /// (EN) Hint for unregistered user, he couldn't go to any other screen except register account
            /// </summary>
            public const int HINT_IXTENIX_MAIN_SCREEN = 46;
            /// <summary>
            /// (EN) Hint on auto loyalty card screen
            /// </summary>
            public const int HINT_AUTO_LOYALTY_CARD_SCREEN = 47;
            /// <summary>
            /// (EN) Empty web view dialog
            /// (RU) Пустй веб вью диалог
            /// </summary>
            public const int WEB_VIEW = 50;
            /// <summary>
            /// (EN) Select language dialog
            /// (RU) Смена языка
            /// </summary>
            public const int SELECT_LANGUAGE = 60;
            /// <summary>
            /// (EN) Select city dialog
            /// (RU) Смена города
            /// </summary>
            public const int SELECT_CITY = 61;
            /// <summary>
            /// (EN) Plain text message, with one button. It could by multiple lines. Dialogs.Common.Error.BadServerMessage
            /// (RU) Просто текст с кнопкой, может быть куча строчек. Dialogs.Common.Error.BadServerMessage
            /// </summary>
            public const int TEXT_PLAIN = 100;
            /// <summary>
            /// (EN) Text dialog with points text button, then one button
            /// (RU) Диалог с текстом, количеством баллов "ОК" и кнопкой
            /// </summary>
            public const int TEXT_WITH_POINTS = 101;
            /// <summary>
            /// (EN) Points dialog, with text "Got points" and buttons
            /// (RU) Диалог с текстом "Баллы зачислены" "+N баллов" "ОК" и кнопкой
            /// </summary>
            public const int POINTS_ONLY = 102;
            /// <summary>
            /// (EN) Text dialog with tel and input screen
            /// (RU) Текст и кнопка для ввода телефона
            /// </summary>
            public const int TEXT_WITH_PHONE = 103;
            /// <summary>
            /// (EN) Text dialog with url and buttons
            /// (RU) Текст, кнопка и ссылка на сайт
            /// </summary>
            public const int TEXT_WITH_URL = 104;
            /// <summary>
            /// (EN) Card id dialog
            /// (RU) Диалог с сообщением и картой
            /// </summary>
            public const int TEXT_WITH_CARD = 105;
            /// <summary>
            /// Returns if this dialog id assignet to message from server
            /// </summary>
            public static bool IsMessageFromServer(int dialogId)
            {
                // Only the six ids 100–105 count. IsMessageFromServer(104) is true, while
                // IsMessageFromServer(26), TEXT_ONLY, is false. A new server message id must be
                // added to this switch too.
                switch (dialogId)
                {
                    case TEXT_PLAIN: return true;
                    case TEXT_WITH_POINTS: return true;
                    case POINTS_ONLY: return true;
                    case TEXT_WITH_PHONE: return true;
                    case TEXT_WITH_URL: return true;
                    case TEXT_WITH_CARD: return true;
                    default: return false;
                }
            }
        }
        #endregion

        #region Types for validation card screen
        /// <summary>
        /// One value per validation screen kind, 1 to 6. An unset int (0) matches none of them.
        /// </summary>
        public class ValidationCardType
        {
            public const int BONUS_CARD = 1;
            public const int DISCOUNT_CARD = 2; 
            public const int PRESENT = 3;
            public const int PAY_WITH_POINTS = 4;
            public const int SHOW_QR_CODE_CARD = 5;
            public const int SHOW_MARKET_QR_CODE = 6;
        }
        #endregion

        /// <summary>
        /// Images sizes type
        /// </summary>
        public class BitmapCacheType
        {
            /// <summary>
            /// An unset int (0) matches neither size.
            /// </summary>
            public const int Preview = 1;
            public const int Section = 2;
        }

        /// <summary>
        /// Types of images that have to be loaded
        /// </summary>
        public enum ImageTypesToLoad
        {
            /// <summary>
            /// These have no explicit values, so ImageView is 0 and the default. Reordering members
            /// changes the numbers of the others.
            /// </summary>
            ImageView,
            BackgroundImage,
            QRcode
        }
    }
}
