/*
 * Turns the XML body of a sync reply into public fields and properties that the rest of the
 * backend reads once Parse has run. Parse walks the root element in a fixed order. It sets scalar
 * values directly and hands sections, coupons, loyalty cards, pending uses, personal-info answers,
 * wipe flags and server messages to private helpers that build model objects. Several helpers read
 * or change the shared Engine.Instance.Model. Likes are removed from it, removed and moved cards
 * are looked up in it, and answers and feedback messages depend on its partner info. Card,
 * section, loyalty-card, use, like and answer parsing catch and log their own exceptions, so a bad
 * entry there does not stop the rest of Parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;

namespace BackendLibrary.Backend.Network.Responses
{
    /// <summary>
    /// Holds every value carried by one sync reply. None of these members is filled until Parse is
    /// called, so callers construct the object, call Parse, and then read the fields.
    /// </summary>
    public class SyncResponse : Response
    {
        /// <summary>
        /// Flag set built up by ParseWipeElement, one flag per recognised wipe element. It stays at
        /// the enum's default value when the reply has no wipe element.
        /// </summary>
        public Wipe Wipe;
        /// <summary>
        /// Url of the payment-processing server, or an empty string when the reply has no such
        /// element.
        /// </summary>
        public string PPServer;
        /// <summary>
        /// Url of the user-data server, or an empty string when that element is absent.
        /// </summary>
        public string UserDataServerAddress;
        /// <summary>
        /// Taken from the current-server-timestamp attribute on the root element.
        /// </summary>
        public long CurrentServerTimestamp { get; set; }
        public int PointsAmount { get; set; }
        public bool SubscriptionToPush { get; set; }
        /// <summary>
        /// Taken from the level of the first logs element. Info is used when the element is absent
        /// or the level is not recognised.
        /// </summary>
        public LogLevel LogLevel { get; set; }
        /// <summary>
        /// Null unless the reply has an update element that carries a type attribute.
        /// </summary>
        public UpdateInfo UpdateInfo { get; set; }
        public int BirthdayPresentId { get; set; }
        public int StartPresentId { get; set; }
        public bool CanUseStartPresentNow { get; set; }
        public string CantUseStartPresentReason { get; set; }
        public bool AskToLeaveMarketFeedback { get; set; }
        /// <summary>
        /// The eight card lists come from the hidden and shown groups under coupons. The add and
        /// update lists hold cards newly built by ParseCards. The remove and from-to lists hold
        /// cards fetched by id from the current engine model.
        /// </summary>
        public List<Card> HiddenAddCards { get; set; }
        public List<Card> HiddenRemoveCards { get; set; }
        public List<Card> HiddenUpdateCards { get; set; }
        public List<Card> FromHiddenToShownCards { get; set; }
        public List<Card> ShownAddCards { get; set; }
        public List<Card> ShownRemoveCards { get; set; }
        public List<Card> ShownUpdateCards { get; set; }
        public List<Card> FromShownToHiddenCards { get; set; }
        /// <summary>
        /// Left null when the reply has no features element. Balances and Discounts, by contrast,
        /// are always set to a list by Parse.
        /// </summary>
        public List<string> Features { get; set; }
        /// <summary>
        /// Balances and Discounts are set to empty lists before their elements are checked, so
        /// after Parse they are never null.
        /// </summary>
        public List<Balance> Balances { get; set; }
        public List<TorriDor.Discount> Discounts { get; set; }
        public BonusCard BonusCard { get; set; }
        public DiscountCard DiscountCard { get; set; }
        public PayWithPointsCard PayWithPointsCard { get; set; }
        /// <summary>
        /// Null when any use entry fails to parse, including a use with an unknown type. Otherwise
        /// it is a list that may be empty.
        /// </summary>
        public List<PendingResponse> PendingResponses { get; set; }
        public List<TorriDor.ServerMessage> Messages { get; set; }
        public List<BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer> EnteredAnswers { get; set; }
        public bool PromoCodeEnabled { get; set; }
        public string TextToAskPromoCode { get; set; }
        public string TextDoYouHavePromoCode { get; set; }
        public bool UserValidatedPresent { get; set; }
        public bool UserValidatedBonusCard { get; set; }
        public int WindowsPhoneFixedSectionId { get; set; }
        /// <summary>
        /// The add and update lists are built fresh from XML. The remove list is resolved from ids
        /// through Section.GetSectionById.
        /// </summary>
        public List<BackendLibrary.Backend.ModelFolder.Section> SectionsToAdd { get; set; }
        public List<BackendLibrary.Backend.ModelFolder.Section> SectionsToRemove { get; set; }
        public List<BackendLibrary.Backend.ModelFolder.Section> SectionsToUpdate { get; set; }
        /// <summary>
        /// Each NeedToUpdate flag is true only when the root has the matching child element; that
        /// element's content is never read.
        /// </summary>
        public bool NeedToUpdateTexts { get; set; }
        public bool NeedToUpdatePartnerInfo { get; set; }
        public bool NeedToUpdateMenu { get; set; }
        public bool NeedToUpdateGiftCertificates { get; set; }
        public bool NeedToUpdateProcesses { get; set; }
        public InviteFriendPromoCode InviteFriendPromoCode { get; set; }
        public PhoneConfirmation PhoneConfirmation { get; set; }
        /// <summary>
        /// Starts at -1 and changes only when a last-sales-outlet element with an id attribute is
        /// present.
        /// </summary>
        public int LastOutletId { get; set; }
        /// <summary>
        /// Both stay 0 when the sections element lacks the matching attribute.
        /// </summary>
        public int OffersSectionId { get; set; }
        public int PresentsSecionId { get; set; }
        public string LogServer { get; set; }
        public List<ImageServer> ImageServers { get; set; }
        public long UserDataLastEditTimestamp { get; set; }
        /// <summary>
        /// Decimal minimum amount for the payment gate, parsed with the invariant culture. It is 0
        /// when the server element or its attribute is missing.
        /// </summary>
        public decimal PPServerGateMinAmount;
        public bool NeedToUpdateGeozones { get; set; }

        /// <summary>
        /// Offset text exactly as sent by the server. It falls back to "UTC+03:00" when the
        /// time-zone-info element is absent.
        /// </summary>
        public string TimeZoneOffset { get; set; }

        /// <summary>
        /// Only hands the raw reply text to the base class. The fields of this class stay at their
        /// defaults until Parse is run.
        /// </summary>
        public SyncResponse(string response)
            : base(response)
        {
        }

        /// <summary>
        /// Fills every member from RootElement in one pass. The order matters in one place: the
        /// sections attributes must be read before ParseSections, which compares section ids
        /// against OffersSectionId. Conversion errors outside the helpers that catch them propagate
        /// out of Parse.
        /// </summary>
        public override void Parse()
        {
            // Timestamp and protocol version come from attributes on the root element itself, not
            // from child elements.
            CurrentServerTimestamp = Convert.ToInt64(RootElement.GetAttributeValue("current-server-timestamp"));

            ProtocolVersion = RootElement.GetAttributeValue("protocol-version");

            // The points, start-present, current-personal-info, sections and coupons elements are
            // read with no presence check, unlike the optional elements guarded by Contains, so
            // the reply is expected to carry them.
            PointsAmount = Convert.ToInt32(RootElement.GetElement("points").GetAttributeValue("amount"));
            NeedToUpdateTexts = RootElement.Contains("update-texts-i18n");
            NeedToUpdatePartnerInfo = RootElement.Contains("update-partner-info");
            NeedToUpdateMenu = RootElement.Contains("update-menu");
            NeedToUpdateGiftCertificates = RootElement.Contains("update-gift-certificates");
            NeedToUpdateGeozones = RootElement.Contains("update-geofences");
            NeedToUpdateProcesses = RootElement.Contains("update-digital-ordering-processes");

            // The start-present id is read unconditionally, while can-use-now is optional.
            XElement startPresentElement = RootElement.GetElement("start-present");
            StartPresentId = Convert.ToInt32(startPresentElement.GetAttributeValue("start-present-id"));

            // When can-use-now is absent, CanUseStartPresentNow stays false and
            // CantUseStartPresentReason stays null. The reason is taken from the element's text
            // only when the flag parses as false.
            if (startPresentElement.Attribute("can-use-now") != null)
            {
                CanUseStartPresentNow = Convert.ToBoolean(startPresentElement.GetAttributeValue("can-use-now"));
                if (!CanUseStartPresentNow)
                    CantUseStartPresentReason = startPresentElement.Value;
            }

            // -1 is the value left when the outlet element or its id attribute is missing; the
            // element is read only after Contains confirms it.
            LastOutletId = -1;
            if (RootElement.Contains("last-sales-outlet"))
            {
                XAttribute attribute = RootElement.GetElement("last-sales-outlet").Attribute("id");
                if (attribute != null)
                    LastOutletId = Convert.ToInt32(attribute.Value);
            }

            // Guarded by a null check, so BirthdayPresentId stays 0 when the element is missing.
            XElement birthdayPresentElement = RootElement.GetElement("birthday-present");
            if (birthdayPresentElement != null)
                BirthdayPresentId = Convert.ToInt32(birthdayPresentElement.GetAttributeValue("birthday-present-id"));

            // The promo code is converted to an int and paired with its expiration timestamp.
            // InviteFriendPromoCode stays null when the element is absent.
            if (RootElement.Contains("invite-friend-promo-code"))
            {
                var code = Convert.ToInt32(RootElement.GetElement("invite-friend-promo-code").GetAttributeValue("code"));
                var expirationTimestamp = Convert.ToInt64(RootElement.GetElement("invite-friend-promo-code").GetAttributeValue("expiration-timestamp"));
                InviteFriendPromoCode = new InviteFriendPromoCode(code, expirationTimestamp);
            }

            // ParseLikes does not fill a field of this response. It removes matching likes from
            // the engine model at parse time.
            if (RootElement.Contains("social-networks-likes"))
                ParseLikes();

            if (RootElement.Contains("wipe"))
                ParseWipeElement();

            // Features is only assigned here, so it remains null without a features element.
            if (RootElement.Contains("features"))
                Features = ParseFeatures();
            Balances = new List<Balance>();
            if (RootElement.Contains("balances"))
                ParseBalances();
            Discounts = new List<TorriDor.Discount>();
            if (RootElement.Contains("discounts"))
                ParseDiscounts();

            // The phone-confirmation element is parsed by its own extension method;
            // PhoneConfirmation stays null when the element is absent.
            if (RootElement.Contains("phone-confirmation"))
                PhoneConfirmation = RootElement.GetElement("phone-confirmation").ParsePhoneConfirmation();

            // These boolean settings keep their default false when their elements are absent.
            if (RootElement.Contains("subscription-to-push"))
                SubscriptionToPush = Convert.ToBoolean(RootElement.GetAttributeValueTag("subscription-to-push"));

            if (RootElement.Contains("show-leave-comment-in-app-store-messagebox"))
                AskToLeaveMarketFeedback = Convert.ToBoolean(RootElement.GetAttributeValueTag("show-leave-comment-in-app-store-messagebox"));

            if (RootElement.Contains("user-validated-present"))
                UserValidatedPresent = Convert.ToBoolean(RootElement.GetAttributeValueTag("user-validated-present"));

            if (RootElement.Contains("user-validated-bonuscard"))
                UserValidatedBonusCard = Convert.ToBoolean(RootElement.GetAttributeValueTag("user-validated-bonuscard"));
            // PromoCodeEnabled is explicitly set false in the else branch. The two promo texts are
            // set only when the element exists and otherwise stay null.
            if (RootElement.Contains("enter-promo-code"))
            {
                XElement enterPromoCodeElement = RootElement.GetElement("enter-promo-code");
                PromoCodeEnabled = Convert.ToBoolean(enterPromoCodeElement.GetAttributeValue("enabled"));
                TextToAskPromoCode = enterPromoCodeElement.GetCData("text-to-ask-promo-code");
                TextDoYouHavePromoCode = enterPromoCodeElement.GetCData("text-do-you-have-promo-code");
            }
            else
            {
                PromoCodeEnabled = false;
            }

            // Read from an attribute of current-personal-info; the same element's entered-answer
            // children are parsed next by ParsePersonalInfoElement.
            UserDataLastEditTimestamp = Convert.ToInt64(RootElement.GetElement("current-personal-info").GetAttributeValue("last-edit-timestamp"));

            // ParsePersonalInfoElement matches answers against
            // Engine.Instance.Model.PartnerInfo.Questions, so partner info must already be loaded
            // for any answer to be kept.
            EnteredAnswers = ParsePersonalInfoElement();
            UpdateInfo = ParsePoliteUpdateElement();
            // ParseUses may return null, so PendingResponses can be null after Parse.
            PendingResponses = ParseUses();

            // The as cast gives null when ParseLoyaltyCard fails and returns null, or when it
            // returns another card type.
            if (RootElement.Contains("bonuscard"))
                BonusCard = ParseLoyaltyCard("bonuscard") as BonusCard;

            if (RootElement.Contains("discountcard"))
                DiscountCard = ParseLoyaltyCard("discountcard") as DiscountCard;

            if (RootElement.Contains("pay-with-points-card"))
                PayWithPointsCard = ParseLoyaltyCard("pay-with-points-card") as PayWithPointsCard;

            // The offers and presents section ids are set before the section lists are parsed.
            // ParseSections uses OffersSectionId to choose the default card count of the offers
            // parent section, so swapping these steps would give that section 2 instead of 4.
            XElement sectionsElement = RootElement.GetElement("sections");
            WindowsPhoneFixedSectionId = Convert.ToInt32(sectionsElement.GetAttributeValue("wp-fixed-section-id"));
            if (sectionsElement.Attribute("offers-section-id") != null)
                OffersSectionId = Convert.ToInt32(sectionsElement.GetAttributeValue("offers-section-id"));
            if (sectionsElement.Attribute("presents-section-id") != null)
                PresentsSecionId = Convert.ToInt32(sectionsElement.GetAttributeValue("presents-section-id"));

            // The add and update lists are built as new section objects. The remove list only
            // resolves existing sections from their ids.
            SectionsToAdd = ParseSections(sectionsElement.GetElementsList("add", "section"));
            SectionsToUpdate = ParseSections(sectionsElement.GetElementsList("update", "section"));
            SectionsToRemove = ParseSectionsRemove(sectionsElement.GetElementsList("remove", "section"));

            // The hidden group feeds four lists: new, updated, removed, and cards moving from
            // hidden to shown.
            XElement hiddenCards = RootElement.GetElement("coupons").GetElement("hidden");
            HiddenAddCards = ParseCards(hiddenCards.GetElementsList("add", "coupon"));
            HiddenUpdateCards = ParseCards(hiddenCards.GetElementsList("update", "coupon"));
            HiddenRemoveCards = ParseCardsRemove(hiddenCards.GetElementsList("remove", "coupon"));
            FromHiddenToShownCards = ParseCardsFromTo(hiddenCards.GetElementsList("from-hidden-to-shown", "coupon"));

            // The shown group mirrors the hidden group, with from-shown-to-hidden as its move
            // list.
            XElement shownCards = RootElement.GetElement("coupons").GetElement("shown");
            ShownAddCards = ParseCards(shownCards.GetElementsList("add", "coupon"));
            ShownUpdateCards = ParseCards(shownCards.GetElementsList("update", "coupon"));
            ShownRemoveCards = ParseCardsRemove(shownCards.GetElementsList("remove", "coupon"));
            FromShownToHiddenCards = ParseCardsFromTo(shownCards.GetElementsList("from-shown-to-hidden", "coupon"));

            // Missing server elements give empty strings here, not null.
            LogServer = RootElement.Contains("log-server") ? RootElement.Element("log-server").GetAttributeValue("url") : "";
            ImageServers = ParseImageServers();
            PPServer = RootElement.Contains("payment-processing-server")
                ? RootElement.Element("payment-processing-server").GetAttributeValue("url")
                : "";
            // Requires both the payment-processing-server element and its payment-gate-min-amount
            // attribute. For example, "150.50" becomes 150.50m in any device culture, and a
            // missing attribute gives 0.
            PPServerGateMinAmount =
                RootElement.Contains("payment-processing-server") &&
                RootElement.Element("payment-processing-server").Attribute("payment-gate-min-amount") != null
                    ? Convert.ToDecimal(
                        RootElement.Element("payment-processing-server").GetAttributeValue("payment-gate-min-amount"),
                        CultureInfo.InvariantCulture)
                    : 0;
            UserDataServerAddress = RootElement.Contains("user-data-server")
                ? RootElement.Element("user-data-server").GetAttributeValue("url")
                : "";

            // The offset string is stored unparsed; callers interpret it.
            TimeZoneOffset = RootElement.Contains("time-zone-info")
                ? RootElement.Element("time-zone-info").GetAttributeValue("offset")
                : "UTC+03:00";

            // Messages are parsed last. The feedback-form branch reads LastOutletId from
            // Engine.Instance.Model, not the LastOutletId field set earlier in this method.
            LogLevel = ParseLogLevelElement();
            Messages = ParseMessages();
        }

        /// <summary>
        /// Builds one ImageServer per image-server child of image-servers, with the priority
        /// converted to int. The XML order is kept and no sorting happens here.
        /// </summary>
        private List<ImageServer> ParseImageServers()
        {
            return
                RootElement.GetElementsList("image-servers", "image-server")
                    .Select(
                        element =>
                            new ImageServer(element.GetAttributeValue("url"), Convert.ToInt32(element.GetAttributeValue("priority"))))
                    .ToList();
        }

        /// <summary>
        /// Converts each message element into a ServerMessage subtype chosen by its type attribute.
        /// Returns an empty list when there is no messages element. Unknown types are logged and
        /// skipped, and only the first feedback-form message of each FeedbackType is kept.
        /// </summary>
        private List<TorriDor.ServerMessage> ParseMessages()
        {
            var messages = new List<TorriDor.ServerMessage>();
            if (RootElement.Contains("messages"))
            {
                foreach (XElement messageElement in RootElement.GetElementsList("messages", "message"))
                {
                    string messageType = messageElement.GetAttributeValue("type");

                    // A missing expiration-timestamp attribute gives 0, which is passed on to
                    // every message type.
                    long expirationTimestamp = 0;
                    if (messageElement.Attribute("expiration-timestamp") != null)
                    {
                        expirationTimestamp = Convert.ToInt64(messageElement.GetAttributeValue("expiration-timestamp"));
                    }

                    TorriDor.ServerMessage message;
                    switch (messageType)
                    {
                        // Text-based types take their body from the element's text content; the
                        // extra data comes from attributes.
                        case "text-plain":
                            string text = messageElement.Value;
                            message = new TorriDor.TextOnlyMessage(text, expirationTimestamp);
                            break;
                        // Text-with-points and points-only both produce TextWithPointsMessage.
                        // Points-only passes null as the description instead of the element text.
                        case "text-with-points":
                            string description = messageElement.Value;
                            int points = Convert.ToInt32(messageElement.GetAttributeValue("points"));
                            string pointsString = messageElement.GetAttributeValue("points-string");
                            message = new TorriDor.TextWithPointsMessage(points, pointsString, description, expirationTimestamp);
                            break;
                        case "text-with-card":
                            string textWithViewPresent = messageElement.Value;
                            int cardId = Convert.ToInt32(messageElement.GetAttributeValue("card-id"));
                            message = new TorriDor.TextWithCardMessage(cardId, textWithViewPresent, expirationTimestamp);
                            break;
                        // The button text is null when the button-text attribute is absent, and
                        // the message constructor receives it as is.
                        case "text-with-url":
                            string textWithUrl = messageElement.Value;
                            string url = messageElement.GetAttributeValue("url");
                            string buttonText = messageElement.Attribute("button-text") != null ? messageElement.GetAttributeValue("button-text") : null;
                            message = new TorriDor.OpenUrlMessage(url, textWithUrl, buttonText, expirationTimestamp);
                            break;
                        case "text-with-phone-number":
                            string textWithPhone = messageElement.Value;
                            string phone = messageElement.GetAttributeValue("phone");
                            message = new TorriDor.MakeCallMessage(phone, textWithPhone, expirationTimestamp);
                            break;
                        case "points-only":
                            int pointsToShow = Convert.ToInt32(messageElement.GetAttributeValue("points"));
                            string pointsStringToShow = messageElement.GetAttributeValue("points-string");
                            message = new TorriDor.TextWithPointsMessage(pointsToShow, pointsStringToShow, null, expirationTimestamp);
                            break;
                        // A feedback form with blank text uses FeedbackType.Default and takes its
                        // wording from the partner info text shown after bonus card validation.
                        // Otherwise the type is parsed from the feedback-type attribute and the
                        // element text is used.
                        case "feedback-form":
                            string textToDescribeWhereToLeaveFeedback = messageElement.Value;
                            // The coupon and order ids each fall back to 0 when their attribute
                            // yields null.
                            int feedbackCouponId = messageElement.GetAttributeValue("client-coupon-id") != null
                                ? Convert.ToInt32(messageElement.GetAttributeValue("client-coupon-id"))
                                : 0;
                            int feedbackOrderId = messageElement.GetAttributeValue("order-id") != null
                                ? Convert.ToInt32(messageElement.GetAttributeValue("order-id"))
                                : 0;
                            if (string.IsNullOrWhiteSpace(textToDescribeWhereToLeaveFeedback))
                            {
                                message = new TorriDor.LeaveFeedbackMessage(
                                    BackendLibrary.Backend.ModelFolder.FeedbackType.Default, feedbackCouponId, feedbackOrderId,
                                    Engine.Instance.Model.LastOutletId,
                                    false, Engine.Instance.Model.PartnerInfo.TextLeaveFeedbackAfterBonusCardValidation,
                                    expirationTimestamp, false);
                            }
                            else
                            {
                                FeedbackType feedbackType = ParseFeedbackType(messageElement.GetAttributeValue("feedback-type"));
                                message = new TorriDor.LeaveFeedbackMessage(
                                    feedbackType, feedbackCouponId, feedbackOrderId,
                                    Engine.Instance.Model.LastOutletId,
                                    false, textToDescribeWhereToLeaveFeedback,
                                    expirationTimestamp, false);
                            }

                            // Deduplicates by FeedbackType. If the list already has a feedback
                            // message of the same type, continue skips adding the one just built;
                            // for example, two blank-text forms both get Default, so only the
                            // first is kept.
                            if (messages.Any(serverMessage => serverMessage is TorriDor.LeaveFeedbackMessage &&
                                ((TorriDor.LeaveFeedbackMessage) serverMessage).FeedbackType ==
                                ((TorriDor.LeaveFeedbackMessage) message).FeedbackType)) continue;
                            break;
                        // An unsupported type is logged and continue moves to the next element, so
                        // no message is added.
                        default:
                            LpLogger.LOG_W("Unsupported message type: " + messageType);
                            continue;
                    }
                    if (message != null)
                    {
                        messages.Add(message);
                    }
                }
            }

            return messages;
        }

        /// <summary>
        /// Returns the name attribute of each feature under features, in XML order.
        /// </summary>
        private List<string> ParseFeatures()
        {
            return
                RootElement.GetElementsList("features", "feature")
                          .Select(featureElement => featureElement.GetAttributeValue("name"))
                          .ToList();
        }

        /// <summary>
        /// Replaces Discounts with one Discount per discount element. The id, type, value and taxed
        /// attributes are read through Attribute(...).Value, so each must be present.
        /// </summary>
        private void ParseDiscounts()
        {
            Discounts = new List<TorriDor.Discount>();
            foreach (XElement discountElement in RootElement.GetElementsList("discounts", "discount"))
            {
                var discountIdString = discountElement.Attribute("id").Value;
                var type = discountElement.Attribute("type").Value;
                // Commas are turned into dots before the invariant-culture conversion. For
                // example, "12,5" becomes "12.5" and then 12.5m, whatever the device culture.
                var discountValueString = discountElement.Attribute("value").Value.Replace(",", ".");
                var taxed = Convert.ToBoolean(discountElement.Attribute("taxed").Value);

                // Only the exact type "percent" gives Percent; any other type value is treated as
                // a fixed value discount.
                Discounts.Add(new TorriDor.Discount(Convert.ToInt32(discountIdString), Convert.ToDecimal(discountValueString, CultureInfo.InvariantCulture), 
                    type == "percent" ? TorriDor.Discount.DiscountType.Percent : TorriDor.Discount.DiscountType.Value, taxed));
            }
        }

        /// <summary>
        /// Replaces Balances with one Balance per balance element. The value must be a whole number
        /// because it goes through Convert.ToInt32.
        /// </summary>
        private void ParseBalances()
        {
            Balances = new List<Balance>();
            foreach (XElement balanceElement in RootElement.GetElementsList("balances", "balance"))
            {
                var balanceId = balanceElement.Attribute("id").Value;
                var type = balanceElement.Attribute("type").Value;
                var value = balanceElement.Attribute("value").Value;

                Balances.Add(new Balance(Convert.ToInt32(balanceId), Convert.ToInt32(value), type));
            }
        }

        /// <summary>
        /// Applies server-confirmed likes to the engine model by removing the pending like for each
        /// listed card id. Any exception is logged, and the likes after the failing one are not
        /// processed.
        /// </summary>
        private void ParseLikes()
        {
            try
            {
                foreach (
                    XElement likeElement in RootElement.GetElementsList("social-networks-likes", "like"))
                {
                    string networkString = likeElement.GetAttributeValue("network");
                    int cardId = Convert.ToInt32(likeElement.GetAttributeValue("card-id"));
                    // The network names are checked one after another, so a name matching none of
                    // them changes nothing.
                    if (networkString == "vk")
                    {
                        // For VK and Facebook, the like found by card id is removed from that
                        // account's Likes list.
                        Like like = Engine.Instance.Model.VkontakteAccount.FindLikeByCardId(cardId);
                        Engine.Instance.Model.VkontakteAccount.Likes.Remove(like);
                    }
                    if (networkString == "fb")
                    {
                        Like like = Engine.Instance.Model.FacebookAccount.FindLikeByCardId(cardId);
                        Engine.Instance.Model.FacebookAccount.Likes.Remove(like);
                    }
                    if (networkString == "instagram")
                    {
                        // For Instagram, every like with this card id is removed from the model's
                        // list.
                        Engine.Instance.Model.InstagramLikes.RemoveAll(like => like.CardId == cardId);
                    }
                    if (networkString == "tripadvisor")
                    {
                        // For TripAdvisor, the stored like is cleared whatever the card id is.
                        Engine.Instance.Model.UserLikeTripadvisor = null;
                    }
                }
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Cant parse likes element", e);
            }
        }

        /// <summary>
        /// Collects the type attribute of every wipe element found at any depth below the root and
        /// ORs the matching flag into Wipe. For example, wipe-model plus wipe-logs gives Model |
        /// Logs. Unknown types are logged and ignored.
        /// </summary>
        private void ParseWipeElement()
        {
            foreach (string wipeType in RootElement
                .Descendants("wipe")
                .Select(wipeElement => wipeElement.GetAttributeValue("type")))
            {
                switch (wipeType)
                {
                    case "wipe-model": Wipe |= Wipe.Model; break;
                    case "wipe-cards-images": Wipe |= Wipe.CardsImages; break;
                    case "wipe-sections-images": Wipe |= Wipe.SectionsImages; break;
                    case "wipe-logs": Wipe |= Wipe.Logs; break;
                    case "wipe-all": Wipe |= Wipe.All; break;
                    case "wipe-keychain": Wipe |= Wipe.Keychain; break;
                    default:
                        LpLogger.LOG_W("Unknown wipe type: " + wipeType);
                        break;
                }
            }
        }

        /// <summary>
        /// Only the first logs element at any depth decides the result, because every case of the
        /// switch returns. Unknown levels and a missing element both give Info.
        /// </summary>
        private LogLevel ParseLogLevelElement()
        {
            foreach (string logLevel in RootElement.Descendants("logs").Select(element => element.GetAttributeValue("level")))
            {
                switch (logLevel)
                {
                    case "debug": return LogLevel.Debug;
                    case "info": return LogLevel.Info;
                    case "warn": return LogLevel.Warn;
                    case "error": return LogLevel.Error;
                    default:
                        return LogLevel.Info;
                }
            }
            return LogLevel.Info;
        }

        /// <summary>
        /// Builds the user's saved answers from entered-answer elements under
        /// current-personal-info. Each answer is tied to the matching partner question. Any
        /// exception discards the whole list and an empty list is returned.
        /// </summary>
        private List<BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer> ParsePersonalInfoElement()
        {
            try
            {
                var list = new List<BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer>();
                foreach (XElement enteredAnswer in RootElement.GetElementsList("current-personal-info", "entered-answer"))
                {
                    // Entries without an answer child are skipped.
                    if (enteredAnswer.Contains("answer"))
                    {
                        int questionId = Convert.ToInt32(enteredAnswer.GetAttributeValue("question-id"));
                        string answerString = enteredAnswer.GetCData("answer");
                        QuestionFieldType type = Response.ParseQuestionType(enteredAnswer.GetAttributeValue("type"));
                        // An answer whose question id is not among the partner info questions, or
                        // whose text is blank, is dropped.
                        QuestionField question = Engine.Instance.Model.PartnerInfo.Questions.FirstOrDefault(arg => arg.Id == questionId);
                        // The answer form depends on the question. Select questions store the text
                        // as a single-item int list, so "3" becomes {3}. Toggle answers, judged by
                        // the type attribute, are lowercased and parsed, so "True" becomes true.
                        // All others keep the raw string.
                        if (question != null && !string.IsNullOrWhiteSpace(answerString))
                        {
                            if (question.Type == ControlType.Select)
                                list.Add(new BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer(question, new List<int> {Convert.ToInt32(answerString)}));
                            else if (type == QuestionFieldType.Toggle)
                                list.Add(new BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer(question, bool.Parse(answerString.ToLower())));
                            else
                                list.Add(new BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer(question, answerString));
                        }
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Cant parse personal info element", e);
                return new List<BackendLibrary.Backend.ModelFolder.Questions.EnteredAnswer>();
            }
        }

        /// <summary>
        /// Returns null unless an update element with a type attribute exists. The type's value is
        /// never read, so the result is always UpdateType.Polite, with version, build and url taken
        /// from attributes.
        /// </summary>
        private UpdateInfo ParsePoliteUpdateElement()
        {
            if (!RootElement.Contains("update") || RootElement.GetElement("update").Attribute("type") == null)
                return null;
            XElement updateElement = RootElement.GetElement("update");
            return new UpdateInfo(UpdateType.Polite, updateElement.GetAttributeValue("version"),
                                  Convert.ToInt32(updateElement.GetAttributeValue("build")),
                                  updateElement.GetAttributeValue("url"));
        }

        /// <summary>
        /// Builds the loyalty card found under the element named by value; the same name selects
        /// the concrete card type. Any parse failure is logged and returns null, and Parse's as
        /// casts then leave the card property null.
        /// </summary>
        private LoyaltyCard ParseLoyaltyCard(string value)
        {
            try
            {
                XElement cardElement = RootElement.GetElement(value);

                // int.Parse and long.Parse throw when an attribute is missing or malformed; the
                // catch below turns that into a null card.
                int cardId = int.Parse(cardElement.GetAttributeValue("card-id"));
                long version = long.Parse(cardElement.GetAttributeValue("version"));

                int sectionIdInt = int.Parse(cardElement.GetAttributeValue("section-id"));

                int priority = Convert.ToInt32(cardElement.GetAttributeValueTag("priority"));
                string previewtext = cardElement.GetCData("previewtext");

                string imageUrlPart = cardElement.GetAttributeValue("image-url-part");
                LoyaltyCard loyaltyCard = null;
                // Only bonuscard, discountcard and pay-with-points-card build a card; any other
                // name leaves loyaltyCard null.
                switch (value)
                {
                    case "bonuscard":
                        {
                            string textToDescribeValidation = cardElement.GetCData("text-to-show-on-validation-screen");
                            // Bonus and pay-with-points cards read a purchase element's min and
                            // max plus a multiplier; the discount card reads only a percent from
                            // its discount element.
                            int purchaseMin = Convert.ToInt32(cardElement.GetElement("purchase").GetAttributeValue("min"));
                            int purchaseMax = Convert.ToInt32(cardElement.GetElement("purchase").GetAttributeValue("max"));
                            int multiplier = Convert.ToInt32(cardElement.GetAttributeValueTag("multiplier"));
                            loyaltyCard = new BonusCard(cardId, version, previewtext, textToDescribeValidation, purchaseMin, purchaseMax,
                                                        multiplier, sectionIdInt, priority, imageUrlPart);
                            break;
                        }
                    case "discountcard":
                        {
                            string textToDescribeValidation = cardElement.GetCData("text-to-show-on-validation-screen");
                            int discountPercent = Convert.ToInt32(cardElement.GetElement("discount").GetAttributeValue("percent"));

                            loyaltyCard = new DiscountCard(cardId, version, previewtext, textToDescribeValidation, discountPercent,
                                                           sectionIdInt, priority, imageUrlPart);
                            break;
                        }
                    case "pay-with-points-card":
                        {
                            int purchaseMin = Convert.ToInt32(cardElement.GetElement("purchase").GetAttributeValue("min"));
                            int purchaseMax = Convert.ToInt32(cardElement.GetElement("purchase").GetAttributeValue("max"));
                            int multiplier = Convert.ToInt32(cardElement.GetAttributeValueTag("multiplier"));
                            string shortTitle = cardElement.GetCData("short-title");
                            string descriptionString = cardElement.GetCData("description");
                            string sumEnterText = cardElement.GetCData("sum-enter-text");
                            string qrCodeScreenText = cardElement.GetCData("qr-code-screen-text");
                            // The conversion rate is parsed with the invariant culture, so "0.5"
                            // means one half on every device.
                            float pointsToAmountConversionRate = float.Parse(cardElement.GetCData("points-to-amount-conversion-rate"), CultureInfo.InvariantCulture);
                            // The pay-with-points card receives null where the other card types
                            // get their validation-screen text.
                            loyaltyCard = new PayWithPointsCard(cardId, version, previewtext, null, sectionIdInt, priority,
                                                                purchaseMin, purchaseMax, multiplier, shortTitle, descriptionString,
                                                                sumEnterText, qrCodeScreenText, pointsToAmountConversionRate, imageUrlPart);
                            break;
                        }
                }
                // Each validation entry under validation-codes is added to the card. Entries are
                // still converted but not stored when no card was built.
                foreach (
                    XElement validationInfoElement in cardElement.GetElementsList("validation-codes", "validation"))
                {
                    var validationInformation = new ValidationInformation(Convert.ToInt32(validationInfoElement.GetAttributeValue("client-coupon-id")),
                        Convert.ToInt64(validationInfoElement.GetAttributeValue("generation-timestamp")), Convert.ToInt32(validationInfoElement.GetAttributeValue("server-id")));
                    if(loyaltyCard != null)
                        loyaltyCard.AddValidationInfo(validationInformation);
                }
                return loyaltyCard;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Error during parse response for: " + value, e);
                return null;
            }
        }

        /// <summary>
        /// Turns each use element into a PendingResponse, mapping its type string to a PendingType.
        /// An unknown type throws and the catch returns null, so one unknown use discards the whole
        /// list.
        /// </summary>
        private List<PendingResponse> ParseUses()
        {
            try
            {
                var uses = new List<PendingResponse>();
                foreach (XElement pendingElement in RootElement.GetElementsList("uses", "use"))
                {
                    PendingType type;
                    switch (pendingElement.GetAttributeValue("type"))
                    {
                        case "present":
                            type = PendingType.Present;
                            break;
                        case "bonuscard":
                            type = PendingType.BonusCard;
                            break;
                        case "discountcard":
                            type = PendingType.DiscountCard;
                            break;
                        case "pay-with-points-card":
                            type = PendingType.PayWithPointsCard;
                            break;
                        default:
                            throw new Exception("Unknown pending type");
                    }
                    int cardId = Convert.ToInt32(pendingElement.GetAttributeValue("card-id"));
                    bool accepted = Convert.ToBoolean(pendingElement.GetAttributeValue("accepted"));
                    long timestamp = Convert.ToInt64(pendingElement.GetAttributeValue("client-timestamp"));
                    // The error cause is optional and stays null when the error-cause element is
                    // absent.
                    string errorCause = pendingElement.Contains("error-cause") ? pendingElement.GetCData("error-cause") : null;
                    uses.Add(new PendingResponse(type, cardId, accepted, timestamp, errorCause));
                }

                return uses;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Cant parse pendings element", e);
                return null;
            }
        }

        /// <summary>
        /// Builds a ParentSection or a ChildSection for each element and skips, with a log entry,
        /// any section whose fields fail to convert. The result keeps the XML order of the sections
        /// that parsed.
        /// </summary>
        private List<BackendLibrary.Backend.ModelFolder.Section> ParseSections(IEnumerable<XElement> sectionElements)
        {
            var sections = new List<BackendLibrary.Backend.ModelFolder.Section>();
            foreach (XElement sectionElement in sectionElements)
            {
                // The id is read before the try, so a bad id propagates out of ParseSections and
                // Parse. Failures after this point only drop that one section.
                int sectionId = Convert.ToInt32(sectionElement.GetAttributeValue("id"));
                try
                {
                    long version = Convert.ToInt64(sectionElement.GetAttributeValue("version"));
                    int priority = Convert.ToInt32(sectionElement.GetAttributeValue("priority"));
                    string description = sectionElement.Contains("description") ? sectionElement.GetCData("description") : "";
                    // Only the exact type "parent" gives a parent section; any other value is
                    // handled as a child.
                    int sectionType = sectionElement.GetAttributeValue("type") == "parent" ? 0 : 1;
                    string name = sectionElement.Value;
                    bool isSlideShow = sectionElement.Attribute("isSlideshow") != null
                                           ? Convert.ToBoolean(sectionElement.GetAttributeValue("isSlideshow"))
                                           : false;
                    if (sectionType == 1) //SectionType.CHILD
                    {
                        // The parent-section-id attribute is passed to the ChildSection
                        // constructor in the slot held by sectionPosition.
                        int sectionPosition = Convert.ToInt32(sectionElement.GetAttributeValue("parent-section-id"));
                        bool needToLoadImage = false;
                        if (sectionElement.Attribute("need-to-load-image") != null)
                        {
                            needToLoadImage = Convert.ToBoolean(sectionElement.GetAttributeValue("need-to-load-image"));
                        }
                        // The image url part is read only when need-to-load-image is true;
                        // otherwise it stays an empty string.
                        string imageUrlPart = "";
                        if (needToLoadImage)
                        {
                            imageUrlPart = sectionElement.GetAttributeValue("image-url-part");
                        }

                        var childSection = new ChildSection(sectionId, priority, name, sectionPosition, version, description,
                                                            needToLoadImage, imageUrlPart);
                        // The child is added before its colors and width are set. If one of those
                        // conversions throws, the section stays in the list with the values set so
                        // far.
                        sections.Add(childSection);

                        if (sectionElement.Attribute("background-color") != null)
                        {
                            childSection.BackgroundColor = StringToByteArray(sectionElement.GetAttributeValue("background-color"));
                        }

                        if (sectionElement.Attribute("text-color") != null)
                        {
                            childSection.TextColor = StringToByteArray(sectionElement.GetAttributeValue("text-color"));
                        }

                        if (sectionElement.Attribute("wide") != null)
                        {
                            childSection.IsWide = Convert.ToBoolean(sectionElement.GetAttributeValue("wide"));
                        }
                    }
                    else
                    {
                        // An explicit main-screen-cards-max-count wins. Without it, the offers
                        // section gets 4 and every other parent gets 2. For example, with
                        // OffersSectionId 7, section 7 gets 4 and section 8 gets 2.
                        int mainScreenCardsMaxCount = 2;
                        if (sectionElement.Attribute("main-screen-cards-max-count") != null)
                        {
                            mainScreenCardsMaxCount = Convert.ToInt32(sectionElement.GetAttributeValue("main-screen-cards-max-count"));
                        }
                        else
                        {
                            mainScreenCardsMaxCount = sectionId == OffersSectionId ? 4 : 2;
                        }
                        sections.Add(new ParentSection(sectionId, priority, name, version, description, mainScreenCardsMaxCount)
                        {
                            IsSlideshow = isSlideShow
                        });
                    }
                }
                catch (Exception e)
                {
                    LpLogger.LOG_E("Cant parse section: " + sectionId, e);
                }
            }
            return sections;
        }

        /// <summary>
        /// Maps each section id to Section.GetSectionById in order. There is no try, so a bad id
        /// throws out of Parse.
        /// </summary>
        private List<BackendLibrary.Backend.ModelFolder.Section> ParseSectionsRemove(IEnumerable<XElement> sectionElements)
        {
            return
                sectionElements.Select(element => Convert.ToInt32(element.GetAttributeValue("id")))
                               .Select(BackendLibrary.Backend.ModelFolder.Section.GetSectionById)
                               .ToList();
        }

        /// <summary>
        /// Builds a typed Card for each coupon element, chosen by its type attribute. Fields shared
        /// by all types are read first and the type-specific data afterwards. Unsupported types are
        /// logged and skipped, and any exception drops only that card.
        /// </summary>
        private List<Card> ParseCards(IEnumerable<XElement> cardElements)
        {
            var cards = new List<Card>();
            foreach (XElement cardElement in cardElements)
            {
                // The card id is read outside the try, so a bad card-id propagates out of
                // ParseCards and out of Parse.
                int cardId = Convert.ToInt32(cardElement.GetAttributeValue("card-id"));
                try
                {
                    long version = long.Parse(cardElement.GetAttributeValue("version"));
                    int sectionId = Convert.ToInt32(cardElement.GetAttributeValue("section-id"));
                    string imageUrlPart = cardElement.GetAttributeValue("image-url-part");
                    int priority = Convert.ToInt32(cardElement.GetAttributeValueTag("priority"));
                    string previewText = cardElement.GetCData("previewtext");

                    string shortDescription = cardElement.Contains("short-description")
                                                  ? cardElement.GetCData("short-description")
                                                  : "";
                    string description = cardElement.Contains("offer-details")
                                             ? cardElement.GetCData("offer-details")
                                             : "";
                    // Cards without an expiration-timestamp attribute get 0. The short description
                    // and details default to empty strings.
                    long expirationTimestamp = cardElement.Attribute("expiration-timestamp") != null ? Convert.ToInt64(cardElement.GetAttributeValue("expiration-timestamp")) : 0;
                    //Type
                    string cardType = cardElement.GetAttributeValue("type");
                    switch (cardType)
                    {
                        case "present":
                            {
                                // Starts with all-zero validation info. It is replaced only when
                                // the client-coupon-id, generation-timestamp and server-id
                                // attributes all convert; otherwise the zeros are kept.
                                var validationInformation = new ValidationInformation(0, 0, 0);

                                if(cardElement.Attribute("client-coupon-id") != null)
                                {
                                    try
                                    {
                                        int clientCouponId = Convert.ToInt32(cardElement.GetAttributeValue("client-coupon-id"));
                                        long generationTimestamp = Convert.ToInt64(cardElement.GetAttributeValue("generation-timestamp"));
                                        int serverId = Convert.ToInt32(cardElement.GetAttributeValue("server-id"));

                                        validationInformation = new ValidationInformation(clientCouponId, generationTimestamp,
                                                                                                   serverId);
                                    }
                                    catch 
                                    {
                                    }
                                }

                                //coupon-price
                                XElement couponPriceElement = cardElement.GetElement("coupon-price");
                                // Every present needs a coupon-price element. The price counts as
                                // visible unless a visible attribute converts to false.
                                var value = Convert.ToInt32(couponPriceElement.GetAttributeValue("value"));
                                bool visible =
                                    couponPriceElement.Attribute("visible") == null ||
                                    Convert.ToBoolean(couponPriceElement.GetAttributeValue("visible"));
                                
                                // The timer flag depends only on whether the child element is
                                // present.
                                bool showTimerOnValidationScreen = cardElement.Contains("show-timer-on-validation-screen");

                                var priceCustomText = cardElement.Contains("custom-text-price")
                                                          ? cardElement.GetCData("custom-text-price")
                                                          : "";

                                // Both the code and its qrcode-string come from the same
                                // digital-validation-code element; both are empty when it is
                                // missing.
                                string digitalValidationCode = cardElement.Contains("digital-validation-code")
                                                                   ? cardElement.GetAttributeValueTag("digital-validation-code")
                                                                   : "";
                                string digitalValidationCodePromocodeString = cardElement.Contains("digital-validation-code")
                                                                                  ? cardElement.GetElement("digital-validation-code").GetAttributeValue(
                                                                                          "qrcode-string")
                                                                                  : "";

                                // The balance id falls back to -1. A present moves to hidden after
                                // use unless the element exists and converts to false.
                                var balanceId = cardElement.Attribute("balance-id") != null ? Convert.ToInt32(cardElement.GetAttributeValue("balance-id")) : -1;
                                var moveToHiddenAfterUse = !cardElement.Contains("move-to-hidden-after-use") || Convert.ToBoolean(cardElement.GetAttributeValueTag("move-to-hidden-after-use"));
                                //creating
                                var present = new Present
                                    (
                                    cardId,
                                    version,
                                    previewText,
                                    shortDescription,
                                    description,
                                    priority,
                                    validationInformation,
                                    value,
                                    sectionId,
                                    expirationTimestamp,
                                    moveToHiddenAfterUse,
                                    priceCustomText,
                                    digitalValidationCode,
                                    digitalValidationCodePromocodeString,
                                    imageUrlPart,
                                    showTimerOnValidationScreen,
                                    balanceId,
                                    visible
                                    );

                                //Adding - do it now, cuz some additional params while assigning them may be missing in that thing
                                cards.Add(present);

                                //actual-period
                                if (cardElement.Contains("actual-period"))
                                {
                                    // An actual period of type "interval" becomes a PeriodInterval
                                    // built from the begin and end timestamps of its interval
                                    // child.
                                    XElement actualPeriodElement = cardElement.GetElement("actual-period");
                                    int actualPeriodType = actualPeriodElement.GetAttributeValue("type") == "interval" ? 0 : 1;
                                    if (actualPeriodType == 0) //PeriodType.Interval
                                    {
                                        long actualPeriodBeginTimestamp =
                                            Convert.ToInt64(actualPeriodElement.GetElement("interval").GetAttributeValue("begin-timestamp"));
                                        long actualPeriodEndTimestamp =
                                            Convert.ToInt64(actualPeriodElement.GetElement("interval").GetAttributeValue("end-timestamp"));

                                        present.ActualPeriod = new PeriodInterval(actualPeriodBeginTimestamp, actualPeriodEndTimestamp);
                                    }
                                    else //PeriodType.DaysOfWeek
                                    {
                                        foreach (
                                            var dayOfWeekElement in
                                                actualPeriodElement.GetElementsList("days-of-week", "day-of-week"))
                                        {
                                        }
                                    }
                                }

                                //use-conditions
                                if (cardElement.Contains("use-conditions"))
                                {
                                    XElement useConditionsElement = cardElement.GetElement("use-conditions");
                                    // A custom unable reason takes precedence; the enable-interval
                                    // begin time is read only when there is no reason element.
                                    if (useConditionsElement.Contains("unable-custom-reason"))
                                    {
                                        present.PresentUseConditionUnableCustomReason =
                                            useConditionsElement.GetCData("unable-custom-reason");
                                    }
                                    else if (useConditionsElement.Contains("enable-interval"))
                                    {
                                        present.PresentUseConditionEnableIntervalBeginTimestamp =
                                            Convert.ToInt64(useConditionsElement.GetElement("enable-interval").GetAttributeValue("begin-timestamp"));
                                    }
                                }

                                //ordering-linked-items
                                if (cardElement.Contains("digital-ordering-linked-items"))
                                {
                                    // The linked item list is created only when the element
                                    // exists; otherwise the property keeps whatever the Present
                                    // constructor gave it.
                                    present.DigitalOrderingLinkedItems = new List<int>();
                                    foreach (var itemElement in cardElement.GetElementsList("digital-ordering-linked-items", "item"))
                                    {
                                        present.DigitalOrderingLinkedItems.Add(Convert.ToInt32(itemElement.GetAttributeValue("id")));
                                    }
                                }

                                //ordering-linked-discounts
                                if (cardElement.Contains("digital-ordering-linked-discount"))
                                {
                                    present.DigitalOrderingLinkedDiscountId =
                                        Convert.ToInt32(cardElement.GetElement("digital-ordering-linked-discount").GetAttributeValue("id"));
                                }
                            } break;
                        // Offer buttons are optional and null when absent. Unlike a present, the
                        // offer is added only after its period is parsed, so a failure there drops
                        // the offer entirely.
                        case "offer":
                            {
                                //open-url-button-offer
                                OfferButtonOpenUrl offerButtonOpenUrlOffer = null;
                                if (cardElement.Contains("open-url-button-offer"))
                                {
                                    XElement openUrlButtonOffer = cardElement.GetElement("open-url-button-offer");
                                    string textOpenUrl = openUrlButtonOffer.GetCData("text");
                                    string url = openUrlButtonOffer.GetCData("url");
                                    var openIn = Convert.ToBoolean(openUrlButtonOffer.GetAttributeValue("open-in-full-brower"));
                                    // The token type is read from the card element, not from the
                                    // button element, and defaults to an empty string.
                                    string tokenType = cardElement.Attribute("token-type") != null ? cardElement.GetAttributeValue("token-type") : "";
                                    offerButtonOpenUrlOffer = new OfferButtonOpenUrl(textOpenUrl, url, openIn, tokenType);
                                }

                                //call-button-offer
                                OfferButtonCall offerButtonCallOffer = null;
                                if (cardElement.Contains("call-button-offer"))
                                {
                                    XElement callButtonOffer = cardElement.GetElement("call-button-offer");
                                    string textCall = callButtonOffer.GetCData("text");
                                    string phone = callButtonOffer.GetCData("phone");
                                    offerButtonCallOffer = new OfferButtonCall(textCall, phone);
                                }

                                //offer
                                Offer offer = new Offer(cardId, version, previewText, shortDescription,
                                                        description, priority, sectionId, expirationTimestamp,
                                                        imageUrlPart, offerButtonOpenUrlOffer,
                                                        offerButtonCallOffer);
                                //actual-period
                                if (cardElement.Contains("actual-period"))
                                {
                                    XElement actualPeriodElement = cardElement.GetElement("actual-period");
                                    int actualPeriodType = actualPeriodElement.GetAttributeValue("type") == "interval" ? 0 : 1;
                                    if (actualPeriodType == 0) //PeriodType.Interval
                                    {
                                        long actualPeriodBeginTimestamp =
                                            Convert.ToInt64(actualPeriodElement.GetElement("interval").GetAttributeValue("begin-timestamp"));
                                        long actualPeriodEndTimestamp =
                                            Convert.ToInt64(actualPeriodElement.GetElement("interval").GetAttributeValue("end-timestamp"));

                                        offer.ActualPeriod = new PeriodInterval(actualPeriodBeginTimestamp, actualPeriodEndTimestamp);
                                    }
                                    else //PeriodType.DaysOfWeek
                                    {
                                        foreach (
                                            var dayOfWeekElement in
                                                actualPeriodElement.GetElementsList("days-of-week", "day-of-week"))
                                        {
                                        }
                                    }
                                }
                                cards.Add(offer);
                            }
                            break;
                        // Builds an invite-friend card from CDATA texts, optional bonuses, the
                        // list of networks and the wall text variants.
                        case "invite-friend":
                            {
                                string headerString = cardElement.GetCData("header");
                                string wallTextString = cardElement.GetCData("walltext");
                                string linkString = cardElement.GetCData("lplink");
                                string imageQRCodeUrlString = cardElement.GetCData("qrcode-link");
                                string inviteFriendTextHeaderString = cardElement.GetCData("sms-text");

                                List<InviteFriendCard.WallText> wallTexts = new List<InviteFriendCard.WallText>();
                                List<InviteFriendCard.InviteFriendBonus> inviteFriendBonuses = new List<InviteFriendCard.InviteFriendBonus>();
                                if (cardElement.Contains("bonuses"))
                                {
                                    foreach (XElement bonusElement in cardElement.GetElementsList("bonuses", "bonus"))
                                    {
                                        int priorityBonus = Convert.ToInt32(bonusElement.GetAttributeValue("priority"));
                                        string text = bonusElement.Value;
                                        // Sender points fall back to -1 when the
                                        // you-will-get-points attribute is absent.
                                        int pointsForSender = bonusElement.Attribute("you-will-get-points") != null
                                                                  ? Convert.ToInt32(bonusElement.GetAttributeValue("you-will-get-points"))
                                                                  : -1;
                                        inviteFriendBonuses.Add(new InviteFriendCard.InviteFriendBonus(text, priorityBonus, pointsForSender));
                                    }
                                }
                                // The networks-list element is read without a presence check.
                                List<SocialAccount.SocialNetworkType> types = ParseNetworkList(cardElement.GetElement("networks-list"));
                                foreach (var wallTextEl in cardElement.GetElementsList("walltexts", "walltext"))
                                {
                                    string text = wallTextEl.Value;
                                    string linkTail = wallTextEl.Attribute("link-tail") != null
                                                          ? wallTextEl.GetAttributeValue("link-tail")
                                                          : "";
                                    // A wall text counts as long only when the long-text attribute
                                    // exists and converts to true.
                                    bool isLong = wallTextEl.Attribute("long-text") != null && Convert.ToBoolean(wallTextEl.GetAttributeValue("long-text"));

                                    wallTexts.Add(new InviteFriendCard.WallText(text, linkTail, isLong));
                                }
                                cards.Add(new InviteFriendCard(
                                    cardId,
                                    version,
                                    previewText,
                                    shortDescription,
                                    description,
                                    priority,
                                    sectionId,
                                    wallTextString,
                                    linkString,
                                    types,
                                    headerString,
                                    inviteFriendBonuses,
                                    imageQRCodeUrlString,
                                    inviteFriendTextHeaderString,
                                    imageUrlPart,
                                    wallTexts)
                                    );
                            }
                            break;
                        // Builds an open-url card with its buttons and an optional trigger made of
                        // a navigating url and an html regex, both empty strings when absent.
                        case "open-url":
                            {
                                var openIn = Convert.ToBoolean(cardElement.GetAttributeValue("open-in-full-browser"));
                                string tokenType = cardElement.Attribute("token-type") != null ? cardElement.GetAttributeValue("token-type") : "";

                                //Trigger
                                string xTriggerStringURLPart = "";
                                string xTriggerStringXpathPart = "";
                                if (cardElement.Contains("trigger"))
                                {
                                    XElement triggerElement = cardElement.GetElement("trigger");
                                    if (triggerElement.Contains("navigating-url"))
                                    {
                                        xTriggerStringURLPart = triggerElement.GetCData("navigating-url");
                                    }
                                    if (triggerElement.Contains("html-regex"))
                                    {
                                        xTriggerStringXpathPart = triggerElement.GetCData("html-regex");
                                    }
                                }

                                List<ButtonItem> buttons = new List<ButtonItem>();
                                // Descendants finds open-url-button elements at any depth inside
                                // the card, not just direct children.
                                foreach (XElement buttonOpenUrlElement in cardElement.Descendants("open-url-button"))
                                {
                                    int priorityButton = Convert.ToInt32(buttonOpenUrlElement.GetAttributeValue("priority"));
                                    string text = buttonOpenUrlElement.GetCData("text");
                                    string url = buttonOpenUrlElement.GetCData("url");
                                    // The button id is optional and null when missing.
                                    string uniqueId = buttonOpenUrlElement.Contains("id")
                                        ? buttonOpenUrlElement.GetCData("id")
                                        : null;
                                    if (!url.StartsWith("http://") && !url.StartsWith("https://") && !url.StartsWith("lpform://"))
                                    {
                                        url = url.Insert(0, "http://");
                                    }
                                    buttons.Add(new ButtonItem(priorityButton, text, url, uniqueId));
                                }
                                cards.Add(new OpenUrlCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    buttons,
                                    openIn,
                                    sectionId,
                                    imageUrlPart,
                                    tokenType,
                                    xTriggerStringURLPart,
                                    xTriggerStringXpathPart)
                                    );
                            } break;
                        // Call buttons reuse ButtonItem, passing the phone number where an
                        // open-url button puts its url, with no id.
                        case "make-call":
                            {
                                List<ButtonItem> buttons = new List<ButtonItem>();
                                foreach (XElement buttonCallElement in cardElement.Descendants("call-button"))
                                {
                                    int priorityButton = Convert.ToInt32(buttonCallElement.GetAttributeValue("priority"));
                                    string text = buttonCallElement.GetCData("text");
                                    string phone = buttonCallElement.GetCData("phone");
                                    buttons.Add(new ButtonItem(priorityButton, text, phone, null));
                                }
                                cards.Add(new MakeCallCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    buttons,
                                    sectionId,
                                    imageUrlPart)
                                    );
                            }
                            break;
                        // Facebook and Instagram follow cards carry a group id; the VKontakte
                        // follow card uses only the message and link.
                        case "follow-group-facebook":
                            {
                                string successMessage = cardElement.GetCData("success-message");
                                string link = cardElement.GetCData("link");
                                string groupId = cardElement.GetCData("group-id");
                                cards.Add(new FollowGroupFacebookCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    successMessage,
                                    link,
                                    groupId,
                                    sectionId,
                                    imageUrlPart)
                                    );
                            }
                            break;
                        case "follow-group-vkontakte":
                            {
                                string successMessage = cardElement.GetCData("success-message");
                                string link = cardElement.GetCData("link");
                                cards.Add(new FollowGroupVkontakteCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    successMessage,
                                    link,
                                    sectionId,
                                    imageUrlPart)
                                    );
                            }
                            break;
                        case "follow-instagram":
                            {
                                string successMessage = cardElement.GetCData("success-message");
                                string link = cardElement.GetCData("link");
                                string groupId = cardElement.GetCData("group-id");
                                // An Instagram card missing its link or group id is logged and not
                                // added, and the other cards still parse.
                                if (string.IsNullOrEmpty(link))
                                {
                                    LpLogger.LOG_W("Like Instagram has no 'link' from server. Coupon will be ignored.");
                                }
                                else if (string.IsNullOrEmpty(groupId))
                                {
                                    LpLogger.LOG_W("Like Instagram has no 'group-id' from server. Coupon will be ignored.");
                                }
                                else
                                {
                                    cards.Add(new FollowInstagramCard(
                                        cardId,
                                        version,
                                        previewText,
                                        priority,
                                        successMessage,
                                        link,
                                        groupId,
                                        sectionId,
                                        imageUrlPart)
                                        );
                                }
                            }
                            break;
                        case "tripadvisor-review":
                            {
                                string successMessage = cardElement.GetCData("success-message");
                                string link = cardElement.GetCData("link");
                                cards.Add(new AddReviewTripadvisorCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    successMessage,
                                    link,
                                    sectionId,
                                    imageUrlPart)
                                    );
                            }
                            break;
                        case "pos-on-map":
                            {
                                // Outlets are parsed from the card element by ParseOutlets.
                                List<Outlet> outlets = ParseOutlets(cardElement);
                                cards.Add(new PosOnMapCard(
                                    cardId,
                                    version,
                                    previewText,
                                    shortDescription,
                                    description,
                                    priority,
                                    sectionId,
                                    outlets,
                                    imageUrlPart)
                                    );
                            }
                            break;
                        case "enter-promo-code":
                            {
                                var textToAskPromoCode = cardElement.GetCData("text-to-ask-promo-code");
                                cards.Add(new EnterPromoCodeCard(
                                    cardId,
                                    version,
                                    previewText,
                                    textToAskPromoCode,
                                    priority,
                                    sectionId,
                                    imageUrlPart)
                                    );
                            }
                            break;
                        case "menu":
                            {
                                // Digital ordering is off unless the digital-ordering-module
                                // element exists and converts to true.
                                bool digitalOrdering = false;
                                if (cardElement.Contains("digital-ordering-module"))
                                {
                                    digitalOrdering = Convert.ToBoolean(cardElement.GetAttributeValueTag("digital-ordering-module"));
                                }
                                cards.Add(new ShowMenuCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    sectionId,
                                    imageUrlPart,
                                    digitalOrdering)
                                    );
                                break;
                            }
                        case "gift-certificate-card":
                            cards.Add(new ShowGiftCertificatesCard(
                                cardId,
                                version,
                                previewText,
                                priority,
                                sectionId,
                                imageUrlPart)
                                );
                            break;
                        case "bill-payment":
                            // Bill payment, QR code and payment cards take sectionId before
                            // priority, in the reverse order from most other card constructors
                            // here.
                            cards.Add(new BillPaymentCard(
                                cardId,
                                version,
                                previewText,
                                sectionId,
                                priority,
                                imageUrlPart)
                                );
                            break;
                        case "show-qr-code":
                            {
                                string qrCode = cardElement.GetCData("qr-code");
                                string text = cardElement.GetCData("text");
                                cards.Add(new ShowQRCodeCard(
                                    cardId,
                                    version,
                                    previewText,
                                    sectionId,
                                    priority,
                                    text,
                                    qrCode,
                                    imageUrlPart)
                                    );
                                break;
                            }
                        case "feedback-form":
                            cards.Add(new ShowFeedbackFormCard(
                                cardId,
                                version,
                                previewText,
                                priority,
                                sectionId,
                                imageUrlPart));
                            break;
                        case "form":
                            {
                                string headerString = cardElement.GetCData("header");
                                string submitButton = cardElement.GetCData("submit-button");
                                string formProcessingText = cardElement.GetCData("form-processing-text");
                                List<QuestionField> questions = ParseQuestions(cardElement, "questions");
                                cards.Add(new FormCard(
                                    cardId,
                                    version,
                                    previewText,
                                    priority,
                                    sectionId,
                                    headerString,
                                    submitButton,
                                    formProcessingText,
                                    questions,
                                    imageUrlPart)
                                    );
                                break;
                            }
                        // The suggested amount is parsed with the invariant culture. Each payment
                        // purpose pairs its id attribute with the element's text.
                        case "make-payment":
                            {
                                var suggestedValue =
                                    Convert.ToDecimal(cardElement.GetAttributeValueTag("payment-price-suggest"), CultureInfo.InvariantCulture);
                                string commentLabel = cardElement.GetCData("payment-purpose-text");

                                var paymentPurposes = new List<TorriDor.ModelFolder.Cards.Coupons.MakePaymentCard.PaymentPurpose>();
                                foreach (XElement paymentPurposeElement in cardElement.GetElementsList("payment-purposes", "payment-purpose"))
                                {
                                    string purposeText = paymentPurposeElement.Value;
                                    int purposeId = Convert.ToInt32(paymentPurposeElement.GetAttributeValue("id"));

                                    paymentPurposes.Add(new TorriDor.ModelFolder.Cards.Coupons.MakePaymentCard.PaymentPurpose(purposeId, purposeText));
                                }
                                var makePaymentCard = new TorriDor.ModelFolder.Cards.Coupons.MakePaymentCard(
                                    cardId,
                                    version,
                                    previewText,
                                    sectionId,
                                    priority,
                                    imageUrlPart,
                                    suggestedValue,
                                    paymentPurposes,
                                    commentLabel);
                                // Commission is optional and is set on the card after
                                // construction.
                                if (cardElement.Contains("commission"))
                                {
                                    XElement commissionElement = cardElement.GetElement("commission");
                                    makePaymentCard.Commission =
                                        Convert.ToDecimal(commissionElement.GetAttributeValue("value"), CultureInfo.InvariantCulture);
                                }
                                cards.Add(makePaymentCard);
                            }
                            break;
                        // An unknown card type is logged and skipped, and parsing goes on with the
                        // next element.
                        default:
                            LpLogger.LOG_W("Unsupported coupon: " + cardType);
                            break;
                    }
                }
                catch (Exception e)
                {
                    LpLogger.LOG_E("Cant parse card element: " + cardId, e);
                }
            }
            return cards;
        }

        /// <summary>
        /// Resolves each card-id in order through Engine.Instance.Model.GetCard and returns the
        /// model's own card objects. There is no try, so a bad id throws out of Parse.
        /// </summary>
        private List<Card> ParseCardsRemove(IEnumerable<XElement> cardElements)
        {
            return
                cardElements.Select(element => Convert.ToInt32(element.GetAttributeValue("card-id")))
                            .Select(Engine.Instance.Model.GetCard)
                            .ToList();
        }

        /// <summary>
        /// Returns the existing model cards named by the elements, in order. For presents, it also
        /// refreshes their validation info from the element's attributes.
        /// </summary>
        private List<Card> ParseCardsFromTo(IEnumerable<XElement> cardElements)
        {
            var cards = new List<Card>();
            foreach (XElement cardElement in cardElements)
            {
                int cardId = Convert.ToInt32(cardElement.GetAttributeValue("card-id"));
                string cardType = cardElement.GetAttributeValue("type");
                Card card = Engine.Instance.Model.GetCard(cardId);

                //Card.Coupons.Present
                if (cardType == "present")
                {
                    // The present's validation info is replaced in place on the model card only
                    // when all three attributes convert; otherwise the previous info stays.
                    if (cardElement.Attribute("client-coupon-id") != null)
                    {

                        try
                        {
                            int clientCouponId = Convert.ToInt32(cardElement.GetAttributeValue("client-coupon-id"));
                            long generationTimestamp = Convert.ToInt64(cardElement.GetAttributeValue("generation-timestamp"));
                            int serverId = Convert.ToInt32(cardElement.GetAttributeValue("server-id"));

                            ValidationInformation validationInformation = new ValidationInformation(clientCouponId, generationTimestamp, serverId);
                            ((Present)card).ValidationInfo = validationInformation;
                        }
                        catch
                        {
                        }
                    }
                }
                // Every looked-up card is added, present or not, whatever GetCard returned for
                // that id.
                cards.Add(card);
            }
            return cards;
        }

        /// <summary>
        /// Maps the presence of the vk, facebook, twitter and odk children to network types, always
        /// in that order. An element with none of them gives an empty list.
        /// </summary>
        private List<SocialAccount.SocialNetworkType> ParseNetworkList(XElement element)
        {
            var list = new List<SocialAccount.SocialNetworkType>();
            if (element.Contains("vk"))
                list.Add(SocialAccount.SocialNetworkType.Vkontakte);
            if (element.Contains("facebook"))
                list.Add(SocialAccount.SocialNetworkType.Facebook);
            if (element.Contains("twitter"))
                list.Add(SocialAccount.SocialNetworkType.Twitter);
            if (element.Contains("odk"))
                list.Add(SocialAccount.SocialNetworkType.Odnoklassniki);

            return list;
        }
    }
}
