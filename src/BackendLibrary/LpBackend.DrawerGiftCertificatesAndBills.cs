/*
 * Exposes a slice of the backend facade that screens call for navigation-drawer decisions,
 * feedback messages, offers, analytics, delivery warnings, gift certificates, digital loyalty
 * codes and bills. Most members read from Engine.Instance.Model or Engine.Instance.Billing on
 * every call. User actions either go straight to Frontend, add a message to
 * Engine.Instance.MessageCenter, schedule an engine task behind a loading indicator, or pass a
 * checkout item to PaymentModule. Query methods wrap their LINQ in try/catch and return false,
 * null or a partial list instead of throwing. Click handlers record the selected id in the static
 * LastObjectId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using AnalyticsFolder;
using BackendLibrary.Backend;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.CacheFolder;
using TorriDor;
using BackendLibrary.SocialNetworks;
using BackendLibrary.UserInterface;
using BackendLibrary.UtilsFolder;
using BackendLibrary.Utils.i18n;
using Newtonsoft.Json;
using RestSharp;
using SQLite;

namespace BackendLibrary
{
    public partial class LpBackend
    {
        #region МЕТОДЫ ЧТЕНИЯ ИНФОРМАЦИИ ИЗ БАЭКНДА, ИНФОРМАЦИЯ И ПРИЛОЖЕНА НЕ МОЖЕТ ИЗМЕНИТЬ

        /// <summary>
        /// Does nothing when there is no current feedback message. Otherwise it stores the new
        /// rating on the existing message, then queues a new LeaveFeedbackMessage built from that
        /// message's type, ids, outlet and text, so the full feedback form opens with the updated
        /// state.
        /// </summary>
        public void ShowFullFeedbackMessage(int currentRating)
        {
            if (Engine.Instance.Model.CurrentFeedbackMessage != null)
            {
                #region You need to update message

                Engine.Instance.Model.CurrentFeedbackMessage.UpdateRating(currentRating);
                var currentFeedbackMessage = Engine.Instance.Model.CurrentFeedbackMessage;
                var feedbackMessage = new LeaveFeedbackMessage(currentFeedbackMessage.Type,
                    currentFeedbackMessage.Ccid, currentFeedbackMessage.OrderId,
                    currentFeedbackMessage.LastSelectedOutletId, true, currentFeedbackMessage.Message, 0, false);
                Engine.Instance.MessageCenter.Add(feedbackMessage, true);

                #endregion
            }
        }

        public bool NeedToShowNavigationDrawerSettings()
        {
            try
            {
                // The settings entry is shown if at least one of these options applies. Any
                // exception while evaluating them hides the entry instead of breaking the drawer.
                return IsFeatureActive("show-pis-on-info-screen") || NeedToShowChangeCityButton ||
                       NeedToShowChangeLanguageButton || IsFeatureActive("restore-points-screen") ||
                       IsFeatureActive("unsubscribe-for-push-button") || NeedToShowEulaText(WhenShow.Default);
            }
            catch
            {
                return false;
            }
        }

        public bool NeedToShowNavigationDrawerSplitOrder()
        {
            try
            {
                // A split-order card is an OpenUrlCard with a non-blank secure token type and at
                // least one button whose ActionText contains "split", with case-sensitive
                // matching. GetSplitOrderCard uses the same filter, so the drawer item and the
                // card it opens stay in step. A null Buttons or ActionText throws here and yields
                // false.
                return
                    Engine.Instance.Model.ShownCards.Where(card =>
                        card is OpenUrlCard && !string.IsNullOrWhiteSpace((card as OpenUrlCard).SecureTokenType))
                        .Any(card => (card as OpenUrlCard).Buttons.Any(item => item.ActionText.Contains("split")));
            }
            catch
            {
                return false;
            }
        }

        public OpenUrlCard GetSplitOrderCard()
        {
            try
            {
                return Engine.Instance.Model.ShownCards
                    .Where(card => card is OpenUrlCard && !string.IsNullOrWhiteSpace((card as OpenUrlCard).SecureTokenType))
                    .Where(card => (card as OpenUrlCard).Buttons.Any(item => item.ActionText.Contains("split")))
                    .Select(card => card as OpenUrlCard)
                    .FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public bool NeedToShowNavigationDrawerShowMenu()
        {
            // Returns a constant false, so the show-menu drawer entry is hidden whatever
            // GetShowMenuCard would find.
            return false;
        }

        public ShowMenuCard GetShowMenuCard()
        {
            try
            {
                // Returns the first ShowMenuCard among the shown cards, or null when there is none
                // or the lookup throws.
                return Engine.Instance.Model.ShownCards
                    .Where(card => card is ShowMenuCard)
                    .Select(card => card as ShowMenuCard)
                    .FirstOrDefault();
            }
            catch
            {
                return null;
            }
        }

        public bool NeedToShowNavigationDrawerInviteFriend()
        {
            try
            {
                // Checks AllCards rather than ShownCards, so an invite card that is not currently
                // displayed still enables the drawer item.
                return Engine.Instance.Model.AllCards.OfType<InviteFriendCard>().Any();
            }
            catch
            {
                return false;
            }
        }

        public void OnClickedDismissButtonOnFeedbackMessageCard()
        {
            // The message is cleared before the main screen is redrawn, so the card disappears.
            // The immediate save keeps it gone after a restart.
            Engine.Instance.Model.CurrentFeedbackMessage = null;
            Frontend.UpdateMainScreen(false);
            Engine.ScheduleSaveModelImmediately();
        }

        public void OpenUrlFromOffer(Offer offer)
        {
            // Offers without a secure token type open their URL directly. Otherwise the loading
            // indicator is shown first, and the URL, token type and browser flag go to
            // OpenUrlWithTokenTask on the engine queue.
            if (string.IsNullOrEmpty(offer.OpenUrlButtonOffer.SecureTokenType))
            {
                OpenUrl(offer.OpenUrlButtonOffer.ActionText, offer.OpenUrlButtonOffer.OpenInFullBrower, false);
            }
            else
            {
                Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                Engine.ScheduleTaskImmediately(new OpenUrlWithTokenTask(offer.OpenUrlButtonOffer.SecureTokenType,
                    offer.OpenUrlButtonOffer.ActionText, offer.OpenUrlButtonOffer.OpenInFullBrower));
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. The gift certificate image and bill click
        /// handlers set it to the id of the selected object.
        /// </summary>
        public static int LastObjectId { get; set; }

        public void OnScreenNavigatedForGoogleAnalytics(int objectId = 0)
        {
            ApplicationScreenType currentScreenType = Frontend.GetCurrentScreenType();
            // Nothing is recorded when analytics is missing or its session has ended. Otherwise
            // the session log and Google Analytics both receive the screen type's name, and only
            // the session entry carries objectId.
            if (Engine.Instance.Analytics != null &&
                !Engine.Instance.Analytics.CurrentAnalyticsSession.IsEnded())
            {
                Engine.Instance.Analytics.CurrentAnalyticsSession.AddEntry(
                    new NavigationEntry(currentScreenType.ToString(), objectId));
                Engine.Instance.Analytics.GoogleAnalytics.OnScreenNavigatedForGoogleAnalytics(
                    currentScreenType.ToString());
            }
        }

        public void SetConnectionType(NetworkState state)
        {
            Engine.SetConnectionType(state);
        }

        public void OnLikeFacebookDetected()
        {
            // Only acts while a liked card is pending. It records a Like for that card and group,
            // then runs the same exit handling as leaving the follow-group screen.
            if (CurrentLikedFacebookCard != null)
            {
                var like = new Like(CurrentLikedFacebookCard.Id, CurrentLikedFacebookCard.GroupId, true, true);
                Instance.FacebookAccount.AddLike(like);
                Instance.OnExitFollowGroupFacebookScreen(CurrentLikedFacebookCard, like, true);
            }
        }

        public void OnNavigatedToDeliveryMenuScreen()
        {
            // В метод включен код, который показывает сообщения об
            // ошибках, которые связаны с состоянием интернета или с часами.

            if (IsFeatureActive("delivery"))
            {
                // The no-internet popup and the working-hours message below are checked
                // independently, so both can appear on one navigation.
                if (Engine.NetworkState == NetworkState.NoInternetConnection)
                {
                    Frontend.ShowPopup(I18N.WARNING_DELIVERY_UNVAILABLE_NO_INTERNET);
                }
            }

            if (Engine.Instance.Model.Menu.DeliveryWorkingHours != null)
            {
                // Availability is judged on the partner's local clock, while the throttle below
                // uses UTC milliseconds.
                var current = LpDateTime.PartnerNow;
                DayOfWeek today = current.Date.DayOfWeek;
                TimeSpan hours = current.TimeOfDay;
                // The throttle is 30*60*1000*60 = 108,000,000 ms, that is 30 hours. The message
                // repeats only if delivery is closed now and more than that has passed since it
                // was last shown.
                if (!DeliveryDay.IsDeliveryAvaliable(today, hours)
                    && LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow) - LastDeliveryIsNotAvailableMessageTimestamp >
                    30 * 60 * 1000 * 60)
                {
                    // The timestamp is stored before the message is built, so the throttle starts
                    // from this showing.
                    LastDeliveryIsNotAvailableMessageTimestamp = LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow);
                    MessagesConstructor.CreateOkMessage(Engine.Instance.Model.Menu.DeliveryWorkingHoursText);
                }
            }
        }

        #endregion

        #region МЕТОДЫ ЧТЕНИЯ ИНФОРМАЦИИ ИЗ ЛО БАЭКНДА

        /// <summary>
        /// These getters read the engine's current model on every call, so they follow any model
        /// replacement without caching.
        /// </summary>
        public Analytics Analytics
        {
            get { return Engine.Instance.Analytics; }
        }

        public string DeviceToken
        {
            get { return Engine.Instance.Model.DeviceToken; }
        }

        public BonusCard BonusCard
        {
            get { return Engine.Instance.Model.BonusCard; }
        }

        public DiscountCard DiscountCard
        {
            get { return Engine.Instance.Model.DiscountCard; }
        }

        public PayWithPointsCard PayWithPointsCard
        {
            get { return Engine.Instance.Model.PayWithPointsCard; }
        }

        public string TextLeaveFeedbackAfterBonusCardValidation
        {
            get { return Engine.Instance.Model.PartnerInfo.TextLeaveFeedbackAfterBonusCardValidation; }
        }

        public FeedbackMessage CurrentFeedbackMessage
        {
            get { return Engine.Instance.Model.CurrentFeedbackMessage; }
        }

        #endregion

        #region МЕТОДЫ ЗАПИСИ ИНФОРМАЦИИ В БАЭКНД, ИНФОРМАЦИЯ В ПРИЛОЖЕНА НЕ МОЖЕТ ИЗМЕНИТЬ

        public void AddSocialPost(SocialPost socialPost)
        {
            // This only appends to the in-memory model list. Unlike the feedback dismissal, it
            // schedules no save.
            Engine.Instance.Model.UserSocialPosts.Add(socialPost);
        }

        #endregion

        public Present GetStartPresent()
        {
            // The as-cast yields null when the card found for StartPresentId is not a Present.
            return GetCard(Engine.Instance.Model.StartPresentId) as Present;
        }

        #region Select City Message

        public void OnLocationDetectedInSmartSelectCityMessage(double latitude, double longitude,
            DistictSelectorMessage message)
        {
            // Districts are tried in list order and their polygons in order. The first polygon
            // that contains the point sets the detected city name and ends the search.
            ISmartSelectCityMessage msg = message.FrontendMessage as ISmartSelectCityMessage;
            foreach (District d in message.Districts)
            {
                foreach (DistrictPolygon polygon in d.Polygons)
                {
                    if (msg.IsLocationInPolygon(polygon.DistrictPolygonPoints, latitude, longitude))
                    {
                        msg.UpdateAutoDetectionCityText(d.Name);
                        return;
                    }
                }
            }
            // Reached only when no polygon matched, for example a location outside every district
            // or a district with no polygons. The user is then asked to pick from the full list.
            msg.ShowFullDistrictsList(I18N.CANNOT_AUTODETECT_CITY_SELECT_FROM_LIST);
        }

        #endregion

        #region GiftCertificate

        public void OnClickedGiftCertificateImage(GiftCertificateImage certificateImage)
        {
            // The id is stored before the item screen opens, so analytics taken on that screen can
            // refer to the selected image.
            LastObjectId = certificateImage.Id;
            Frontend.ShowGiftCertificateItemScreen(certificateImage);
            Analytics.GoogleAnalytics.GIFT_CERTIFICATES_IMAGE_SELECT(certificateImage.Id.ToString());
        }

        public async void OnClickedGiftCertificateItem(GiftCertificateItem giftCertificateItem,
            GiftCertificateImage certificateImage)
        {
            // Checkout needs a normal connection. Any other network state shows a notice and stops
            // before any item is built.
            if (Engine.NetworkState != NetworkState.NormalConnection)
            {
                MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                return;
            }

            string email = "";
            // Takes the first answered email-type personal-info question. When none is answered,
            // email stays an empty string and the checkout item is built with it.
            foreach (
                QuestionField question in
                PersonalInfoQuestions.Where(
                    question => question.Subtype == ControlSubtype.Email && question.HasAnswer()))
            {
                email = question.EnteredAnswer.ToString();
                break;
            }

            GiftCertificateCheckoutItem ci = new GiftCertificateCheckoutItem(email, certificateImage,
                giftCertificateItem);
            Analytics.GoogleAnalytics.GIFT_CERTIFICATES_ITEM_SELECT(giftCertificateItem.Id.ToString());
            // This is async void, so the caller cannot await the payment flow or observe its
            // exceptions.
            await PaymentModule.Instance.OnClickedCheckoutButton(ci);
        }

        #endregion

        #region Digital QR code

        public string TextToShowWithDigitalCode
        {
            get { return Engine.Instance.Model.PartnerInfo.TextToShowWithDigitalCode; }
        }

        public string DigitalCodeValidationHintText
        {
            get { return Engine.Instance.Model.PartnerInfo.DigitalCodeValidationHintText; }
        }

        #endregion

        #region External SMS validation

        public ExternalSmsValidationSettings ExternalSmsValidationSettings
        {
            get { return Engine.Instance.Model.PartnerInfo.ExternalIntegration.ExternalSmsValidationSettings; }
        }

        #endregion

        #region External SMS registration

        public ExternalRegistrationSettings ExternalRegistrationSettings
        {
            get { return Engine.Instance.Model.PartnerInfo.ExternalIntegration.ExternalRegistrationSettings; }
        }

        #endregion

        public Billing Billing
        {
            get { return Engine.Instance.Billing; }
        }

        /// <summary>Partner image.</summary>
        public LPImage PartnerImage
        {
            // Returns null while partner info or its image is missing, and also while the image
            // has not finished loading, so screens never receive an unloaded image.
            get
            {
                if (Engine.Instance.Model.PartnerInfo == null ||
                    Engine.Instance.Model.PartnerInfo.InfoScreenImage == null)
                {
                    return null;
                }
                if (!Engine.Instance.Model.PartnerInfo.InfoScreenImage.IsLoaded())
                {
                    return null;
                }
                return Engine.Instance.Model.PartnerInfo.InfoScreenImage;
            }
        }

        public string InstagramAccessToken
        {
            get { return Engine.Instance.Model.InstagramAccessToken; }
        }

        public void SwitchWPCanUseGeolocation(bool isChecked)
        {
            // Stored in the persistence fields rather than the model and saved at once, so the
            // choice survives a restart on its own.
            Engine.Instance.PersistenceFields.WPCanUseGeolocation = isChecked;
            PersistenceCache.SavePersistenceFields();
        }

        public void SetApplePushNotificationsStatus(bool status)
        {
            Engine.Instance.Model.AppleSubscriptionToPushStatus = status;
        }

    #region Digital loyalty card code

        public bool NeedToShowDigitalQrCodeButtonOnLoyaltyCardScreen()
        {
            // The digital-code button needs partner info and both the hint text and the code text
            // to be non-blank.
            return Engine.Instance.Model.PartnerInfo != null &&
                   !string.IsNullOrWhiteSpace(Engine.Instance.Model.PartnerInfo.DigitalCodeValidationHintText) &&
                   !string.IsNullOrWhiteSpace(Engine.Instance.Model.PartnerInfo.TextToShowWithDigitalCode);
        }

        public void OnClickedShowDigitalCodeButtonOnLoyaltyCardScreen(string qrString, LoyaltyCard loyaltyCard)
        {
            // The press is logged before either branch, so it counts even when the network check
            // fails.
            Analytics.GoogleAnalytics.SHOW_DIGITAL_VALIDATION_CODE_BUTTON_PRESSED();
            // A digital code already cached on the card is shown without a network round trip.
            // Otherwise a connection is required, and GetDigitalCodeForQrCodeTask is scheduled
            // with the QR string and the card behind a loading indicator.
            if (loyaltyCard != null && !string.IsNullOrWhiteSpace(loyaltyCard.DigitalCodeForCurrentQrCode))
            {
                Frontend.ShowDigitalLoyaltyCardCode(loyaltyCard.DigitalCodeForCurrentQrCode);
            }
            else
            {
                if (Engine.NetworkState != NetworkState.NormalConnection)
                {
                    MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);
                }
                else
                {
                    Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                    Engine.ScheduleTaskImmediately(new GetDigitalCodeForQrCodeTask(qrString, loyaltyCard));
                }
            }
        }

        public void OnClickedShowQrCodeButtonOnLoyaltyCardScreen()
        {
            Analytics.GoogleAnalytics.SHOW_QR_VALIDATION_CODE_BUTTON_PRESSED();
            Frontend.ShowLoyaltyCardQrCode();
        }

        public void OnNavigatedToLoyaltyCardValidationScreen(Card loyaltyCard)
        {
            // The hint is queued only for bonus cards, and only when the digital-code button would
            // be shown.
            if (!(loyaltyCard is BonusCard) || !NeedToShowDigitalQrCodeButtonOnLoyaltyCardScreen()) 
                return;
            Engine.Instance.MessageCenter.Add(new DigitalQrCodeButtonHint(), true);
        }

        #endregion

        #region ЧТЕНИЕ СПИСКА СЧЕТОВ ИЗ ЛОЯЛЬНОСТИ
        public List<IMainScreenElement> GetAllBillCards()
        {
            List<IMainScreenElement> elements = new List<IMainScreenElement>();
            try
            {
                // Builds a flat list with each category header followed by its bills, in
                // GetSortedBills order. For example, A[b1,b2] and B[b3] give [A,b1,b2,B,b3]. If
                // anything throws, the items added so far are returned.
                foreach (BillCategory billCategory in Engine.Instance.Billing.GetSortedBills())
                {
                    elements.Add(billCategory);
                    elements.AddRange(billCategory.Cards.Cast<IMainScreenElement>());
                }
            }
            catch
            {
            }
            return elements;
        }

        public List<IMainScreenElement> GetUnpaidBillCards()
        {
            List<IMainScreenElement> elements = new List<IMainScreenElement>();
            try
            {
                foreach (BillCategory billCategory in Engine.Instance.Billing.GetSortedBills())
                {
                    // A category appears only if it has at least one bill that needs payment, and
                    // only those bills follow it. For example, A[b1 paid, b2 unpaid] and B[b3
                    // paid] give [A,b2]. A card that is not a Bill makes the as-cast null, which
                    // throws, and the list built so far is returned.
                    if (
                        billCategory.Cards.FirstOrDefault(card => (card as Bill).NeedToPay()) != null)
                    {
                        elements.Add(billCategory);
                        elements.AddRange(
                            billCategory.Cards.Where(card => (card as Bill).NeedToPay()).Cast<IMainScreenElement>());
                    }
                }
            }
            catch
            {
            }
            return elements;
        }

        #endregion

        #region ЧТЕНИЕ ОДНОГО СЧЕТА ИЗ ЛОЯЛЬНОСТИ

        public void OnClickedBillOnBillingsListScreen(int id)
        {
            // Searches every category for the first card with this id. It records the id and opens
            // that bill's screen, and does nothing when no card matches.
            foreach (AbstractCard abstractCard in
                Engine.Instance.Billing.GetSortedBills()
                    .SelectMany(category => category.Cards, (category, bill) => new {category, bill})
                    .Where(a => a.bill.Id == id)
                    .Select(a => a.bill))
            {
                LastObjectId = id;
                Frontend.ShowBillScreen(abstractCard as Bill);
                return;
            }
        }

        public Bill GetBillById(int id)
        {
            // Uses the same lookup as the click handler and returns null when no card has the id.
            // This method has no try/catch, so exceptions reach the caller.
            return
                Engine.Instance.Billing.GetSortedBills()
                    .SelectMany(category => category.Cards, (category, bill) => new {category, bill})
                    .Where(a => a.bill.Id == id)
                    .Select(a => a.bill)
                    .Cast<Bill>()
                    .FirstOrDefault();
        }

        public async void OnClickedPayButtonOnBillScreen(Bill bill)
        {
            Analytics.GoogleAnalytics.GIFT_CERTIFICATES_GO_TO_PAYMENT_CLICKED();
            // The bill itself is passed as the checkout item, and the async void handler gives the
            // caller no completion or error signal.
            await PaymentModule.Instance.OnClickedCheckoutButton(bill);
        }

        public decimal GetSumFromDigitsString(string digits)
        {
            // Spaces are removed first, so "1 234.50" becomes "1234.50" and parses to 1234.50. The
            // invariant culture makes the dot the decimal separator whatever the device locale.
            // Non-numeric text throws a FormatException, and null throws at Replace.
            digits = digits.Replace(" ", "");
            return Convert.ToDecimal(digits, System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
