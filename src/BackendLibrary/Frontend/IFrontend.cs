/*
 * Declares the contract the shared backend uses to drive a platform user interface: screens to
 * show, dialog messages to build, images and lists to refresh, and device actions such as calls,
 * URLs, SMS and permission checks. Show methods receive either a model object or strings the
 * caller has already formatted. The Create...Message methods only build IMessage objects, which
 * expose Show and Dismiss, so building a dialog and displaying it are separate steps.
 * InitPaymentModule and InitGiftCertificatesModule return further interfaces that carry the
 * payment and gift certificate screens.
 */
using BackendLibrary.Backend.ModelFolder;
using TorriDor;
using System.Collections.Generic;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.Backend;
using BackendLibrary.UserInterface;
using Modules.PaymentProcessing;

namespace BackendLibrary.Frontend
{
    public interface IFrontend
    {
        void ShowLoadingScreen();

        void ShowInfoScreen();

        void ShowUserProfileScreen();

        void ShowStartQuestionaryScreen(WhenShow whenShow, bool backButtonEnabled);

        void ShowMainScreen();

        void ShowDebugScreen();

        void ShowSumInputScreen(bool showDot, string text, string title, LoyaltyCard card);

        /// <summary>
        /// All four arguments are plain strings, so the sum text and the QR payload are formatted
        /// before the call and are not computed here.
        /// </summary>
        void ShowBonusCardValidationScreen(string textToShowOnValidationScreen, string sumString, string qrString, string sumText);

        void ShowDiscountCardValidationScreen(string textToShowOnValidationScreen, string discountCardNumberString, string qrString);

        void ShowPayWithPointsCardValidationScreen(PayWithPointsCard payWithPointsCard, string textToShowOnValidationScreen, string qrCodeString, string currencyString);

        void ShowPresentScreen(Present present);

        /// <summary>
        /// Takes both a QR string and a digital validation code, with needToShowQRCode passed
        /// separately by the caller.
        /// </summary>
        void ShowPresentValidationScreen(Present present, string textToShowOnValidationScreen, string qrCodeString, bool needToShowQRCode, string digitalValidationCode);

        void ShowOfferScreen(Offer offer);

        void ShowFollowGroupVkontakteScreen(FollowGroupVkontakteCard followGroupVkontakteCard);

        void ShowFollowGroupFacebookScreen(FollowGroupFacebookCard followGroupFacebook);
        /// <summary>
        /// Uses the same FollowGroupFacebookCard type as the follow screen above.
        /// </summary>
        void ShowLikeFacebookScreen(FollowGroupFacebookCard followGroupFacebook);

        void ShowFollowInstagramScreen(Backend.ModelFolder.Cards.Coupons.FollowInstagramCard followInstagramCard);

        void ShowFollowTripadvisorScreen(AddReviewTripadvisorCard addReviewTripadvisorCard);

        void ShowMakeCallCardScreen(MakeCallCard makeCallCard);

        void ShowOpenUrlCardScreen(OpenUrlCard openUrlCard);

        void ShowPosOnMapCardScreen(PosOnMapCard posOnMap);

        void ShowDeliveryOrMenuScreen();

        void ShowDeliveryCategoryScreen(MenuCategory category);

        void ShowDeliveryItemScreen(MenuCard menuItem);

        void ShowDeliveryCartScreen();

        void ShowDeliveryOrderFormScreen(List<QuestionField> questions, string text);

        void ShowSlideshowScreen();

        void ShowFormCardScreen(FormCard card);

        void ShowFormScreen(int id, long version);

        void ShowPopup(string messageText);

        /// <summary>
        /// Each Create method maps one backend message model to a platform object.
        /// </summary>
        IMessage CreatePlainTextMessage(Message message);

        IMessageWithTextField CreateMessageWithTextField(TextInputMessage message);

        IMessageSelectAnswer CreateMessageWithSelection(PlainSelectorMessage message);

        /// <summary>
        /// A district selector model produces an ISmartSelectCityMessage, which adds location
        /// detection on top of IMessage.
        /// </summary>
        ISmartSelectCityMessage CreateSmartSelectDistrictMessage(DistictSelectorMessage message);

        /// <summary>
        /// Returns IMessageWithStarsAndTextField, so the caller can read the rating, outlet id and
        /// typed text from one object.
        /// </summary>
        IMessageWithStarsAndTextField CreateLeaveFeedbackMessage(LeaveFeedbackMessage message);

        IMessage CreateTextWithCardMessage(TextWithCardMessage message);

        IMessage CreatePointsWithTextMessage(TextWithPointsMessage message);

        IMessage CreateCvvHintMessage(CvvMessage message);

        IMessage CreateExternalSupportMessage(ExternalSupportMessage message);

        IMessage CreateHintMessage(HintMessage message);

        /// <summary>
        /// Calls without an argument pass forceUpdate as false.
        /// </summary>
        void UpdateMainScreen(bool forceUpdate = false);

        void UpdatePreviewImage(Card card);

        void UpdateCategoryPreviewImage(MenuCategory menuCategory);

        void UpdateDOCategoryPreviewImage(DOCategory category);

        void UpdateDOPositionPreviewImage(DOMenuPosition position);

        void UpdateMenuItemPreviewImage(MenuCard menuItem);

        void UpdateMenuItemBigImage(MenuCard menuItem);

        void UpdateCartListOnDeliveryCartScreen();

        void SetLoadingScreenProgressBarValue(int percent);

        void MakeCall(string phone);

        /// <summary>
        /// openInFullBrowser has no default, so every caller must choose it, while isSecured falls
        /// back to false.
        /// </summary>
        void OpenUrl(string url, bool openInFullBrowser, bool isSecured = false);

        void OnCouponImageLoaded(Card coupon);

        void OpenRateAppOnMarket(string urlToMarket);

        void RestartApplication();

        void ExitApplication();

        void OpenCheckConnectionSettings();

        /// <summary>
        /// Returns an ApplicationScreenType, the same enum that IScreenType exposes and that
        /// IMainScreenElement.GetScreenCardType accepts.
        /// </summary>
        ApplicationScreenType GetCurrentScreenType();

        void ShowDeliveryCartPanel();

        void HideDeliveryCartPanel();

        void ShowDeliveryAddToCartControl();

        void ShowDeliveryAddRemoveControl();

        void ShowQRCodeCardValidationScreen(
            string textToShowOnValidationScreen,
            string qrString,
            ShowQRCodeCard showQrCodeCard);

        /// <summary>
        /// The second parameter accepts any ApplicationScreenType and is Default when omitted.
        /// </summary>
        void ShowLoadingIndicator(string text, ApplicationScreenType inviteFriendFirstScreen = ApplicationScreenType.Default);

        void HideLoadingIndicator();

        void OpenSendSmsMessageScreen(string smsText, string phoneNumber);

        bool IsNativeAppExist(SocialNetworkType type);

        void SocialNetworkLogin(SocialNetworkType type, InviteFriendCard card);

        void ShowInviteFriendPostMessage(SocialNetworkType type, InviteFriendCard card);

        void ShowNativePostMessage(SocialNetworkType type, InviteFriendCard card);

        void OpenAutostartManager();

        void CheckDeviceAutoStartSettings();

        void CheckGeofencePermission();

        /// <summary>
        /// Lets the backend ask whether a dialog may be shown before it builds one.
        /// </summary>
        bool CanShowDialogNow();

        void ClearCacheFromDebug();

        void ShowMainScreenFullSectionAndroid(Section section);

        void ShowSettingsScreen();

        void ShowTechsupportScreen();

        void ShowInviteFriendFirstScreen(InviteFriendCard card);
        void ShowInviteFriendSecondScreen(InviteFriendCard card, string qrCodeString);
        void UpdateChildSectionImage(ChildSection section);

        void NavigateBack();

        /// <summary>
        /// Unlike NavigateBack, this steps back over two screens in one call.
        /// </summary>
        void NavigateBackTwoScreens();

        void ShowGiftCertificateImagesScreen();

        void ShowGiftCertificateItemScreen(GiftCertificateImage certificateImage);

        void UpdateGiftCertificateImage(GiftCertificateImage giftCertificate);

        void UpdateGeofenceZones();

        void ShowDigitalLoyaltyCardCode(string code);

        void ShowLoyaltyCardQrCode();

        void ShowBillingsListScreen();

        void ShowBillScreen(Bill bill);

        void ShowExternalRegistrationStartScreen();

        void ShowExternalRegistrationFormScreen(string phoneNumber);

        void ShowSmsAuthorizationScreen(string phone);

        /// <summary>
        /// The TextFieldErrorType names the registration, SMS or bank card field that the error
        /// text belongs to.
        /// </summary>
        void SetTextFieldError(string error, TextFieldErrorType type);

        void RestartSmsAuthorizationTimer();

        ILpGoogleAnalyticsTracker GetLpGoogleAnalyticsTracker();

        void ShowTriggerOpenUrlCardScreen(OpenUrlCard card);

        void UpdatePoints();

        /// <summary>
        /// The id is optional and defaults to null.
        /// </summary>
        void OpenSocialLink(string url, bool openInFullBrowser, string id = null);

        /// <summary>
        /// Takes the action to run, the action to run on failure, and the LpPermission they depend
        /// on.
        /// </summary>
        void DoWithPermissionCheck(System.Action action, System.Action failAction, TorriDor.Utils.LpPermission permission);

        void ShowDOProcessesScreen(int selectedProcessId);

        /// <summary>
        /// Omitting categoryId passes -1.
        /// </summary>
        void ShowDOMainScreen(int categoryId = -1);

        void ShowDOCategoryScreen(DOCategory category);

        void ShowDOMenuPositionScreen(DOMenuPosition position);

        void ShowDOCartScreen();

        void ShowDOStatusScreen(DOPaidOrder order, string message);

        void ShowDOOrderScreen(DOPaidOrder dOOrder);

        void ShowSocialLoginScreen(bool backNavigationEnabled);

        void ShowPresentRedeemSelectionMessage(int presentId);

        void ShowDOGiftPositionScreen(DOGiftPosition position);

        void ShowDOHintOnMainScreen();

        bool IsSpecialCardSlidesSizeCorrect();

        void UpdateSharePromoCode();

        void ShowInviteFriendQrCode(string qrCodeLink);

        /// <summary>
        /// Returns the separate payment frontend, whose members cover bank cards, checkout and
        /// payment status.
        /// </summary>
        IPaymentFrontend InitPaymentModule();

        /// <summary>
        /// Returns the separate gift certificate frontend with its list and add screens.
        /// </summary>
        IGiftCertificatesFrontend InitGiftCertificatesModule();

        void ShowDOSelectProcessMessage();
    }
}
