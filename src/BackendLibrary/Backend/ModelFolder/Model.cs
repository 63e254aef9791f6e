/*
 * Holds everything the client keeps about itself and the partner (ids, partner info, sync
 * settings, cards, sections, offline uses, feedback, promo codes, personal-info answers) as one
 * DataContract object, with the [DataMember] fields as its saved state. Cards live in three
 * places: ShownCards, HiddenCards and the three single loyalty-card fields. AllShownCards and
 * AllCards merge these into new lists, which the lookups and SortSections read. SortSections
 * builds SortedSections from Sections and the shown cards; that list is not serialized, so
 * OnDeserialized rebuilds it, and SortSections has to run again after cards or sections change for
 * SectionsToView to show the change. The static answer helpers work on Engine.Instance.Model
 * rather than on a model passed to them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Backend.ModelFolder.Internal;
using BackendLibrary.Backend.ModelFolder.Questions;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Backend.Utils;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using TorriDor;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// Everything the application knows about the client and the partner: filled by the server's answers, saved by ModelCache.
    /// Cards are "shown" (on the main screen, in their sections) or "hidden" (known but not shown: used presents, message targets);
    /// loyalty cards (bonus, discount, pay-with-points) are kept apart.
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(Present))] [KnownType(typeof(Offer))] [KnownType(typeof(InviteFriendCard))] [KnownType(typeof(OpenUrlCard))]
    [KnownType(typeof(MakeCallCard))] [KnownType(typeof(PosOnMapCard))] [KnownType(typeof(ShowMenuCard))] [KnownType(typeof(EnterPromoCodeCard))]
    [KnownType(typeof(FollowGroupFacebookCard))] [KnownType(typeof(FollowGroupVkontakteCard))] [KnownType(typeof(FollowInstagramCard))]
    [KnownType(typeof(AddReviewTripadvisorCard))] [KnownType(typeof(BillPaymentCard))] [KnownType(typeof(FormCard))]
    [KnownType(typeof(ShowQRCodeCard))] [KnownType(typeof(ShowFeedbackFormCard))] [KnownType(typeof(ShowGiftCertificatesCard))]
    [KnownType(typeof(TorriDor.ModelFolder.Cards.Coupons.MakePaymentCard))] [KnownType(typeof(BonusCard))] [KnownType(typeof(DiscountCard))]
    [KnownType(typeof(PayWithPointsCard))] [KnownType(typeof(ParentSection))] [KnownType(typeof(ChildSection))] [KnownType(typeof(PeriodInterval))]
    [KnownType(typeof(QuestionField))]
    public class Model
    {
        /// <summary>
        /// One static object shared by every Model instance, for callers to lock on; no member of
        /// this class takes it.
        /// </summary>
        public static readonly object Lock = new object();

        // client
        [DataMember] public string ClientId;
        [DataMember] public int PublicId;
        [DataMember] public string DeviceToken;
        [DataMember] public bool IsFirstLaunchFromServer;
        [DataMember] public long FirstInstallTimestamp;
        [DataMember] public bool IsUserAuthorized;
        [DataMember] public bool IsEulaChecked;
        /// <summary>
        /// The points balance, stored only as the string Crypto.LpEncryptInt returns; read and
        /// write it through GetPointsAmount and SetPointsAmount, not directly.
        /// </summary>
        [DataMember] private string _securePointsAmount;

        // partner, texts, cities and languages
        [DataMember] public PartnerInfo.PartnerInfo PartnerInfo;
        [DataMember] public long TextsVersion;
        [DataMember] public bool MultiCity;
        [DataMember] public bool MultiLanguage;
        [DataMember] public int SelectedCityId;
        [DataMember] public int SelectedLanguageId;
        [DataMember] public string TextToAskCity;
        [DataMember] public string TextToAskLanguage;
        [DataMember] public List<City> Cities;
        [DataMember] public List<District> Districts;
        [DataMember] public List<Language> Languages;

        // sync
        [DataMember] public DateTime LastSyncTimestamp;
        [DataMember] public long LastSyncTimestampServer;
        [DataMember] public long TimeDiffClientServer;
        /// <summary>
        /// Parsed by GetTimeZoneOffsetMillis; the default gives 3 × 60 min = 10,800,000 ms.
        /// </summary>
        [DataMember] public string TimeZoneOffset = "UTC+03:00";
        [DataMember] public LogLevel LogLevel = LogLevel.Info;
        [DataMember] public string LogServer;
        [DataMember] public List<ImageServer> ImageServers = new List<ImageServer>();
        [DataMember] public string UserDataServerAddress;
        [DataMember] public UpdateInfo SavedForceUpdateInfo;
        [DataMember] public List<string> Features = new List<string>();
        [DataMember] public List<Balance> Balances = new List<Balance>();
        [DataMember] public List<Discount> Discounts = new List<Discount>();
        [DataMember] public PhoneConfirmation PhoneConfirmation;
        [DataMember] public long GeofenceVersion;
        [DataMember] public bool NeedToUpdateProcesses;

        // cards and sections
        [DataMember] public List<Card> ShownCards = new List<Card>();
        [DataMember] public List<Card> HiddenCards = new List<Card>();
        [DataMember] public BonusCard BonusCard;
        [DataMember] public DiscountCard DiscountCard;
        [DataMember] public PayWithPointsCard PayWithPointsCard;
        [DataMember] public List<Section> Sections = new List<Section>();
        /// <summary>
        /// Derived from Sections and the shown cards by SortSections and never saved;
        /// OnDeserialized recreates it after loading.
        /// </summary>
        [IgnoreDataMember] [NonSerialized] public List<Section> SortedSections = new List<Section>();
        [DataMember] public int WindowsPhoneFixedSectionId;
        [DataMember] public int OffersSectionId;
        [DataMember] public int PresentsSecionId;
        [DataMember] public int StartPresentId;
        [DataMember] public bool CanUseStartPresentNow = true;
        [DataMember] public string CantUseStartPresentReason;
        [DataMember] public Menu Menu;
        [DataMember] public List<Form> Forms = new List<Form>();
        [DataMember] public List<GiftCertificateImage> GiftCertificateImages;
        [DataMember] public List<GiftCertificateItem> GiftCertificateItems;

        // uses of cards made offline, messages, feedback
        [DataMember] public List<Pending> Pendings = new List<Pending>();
        [DataMember] public List<ServerMessage> Messages = new List<ServerMessage>();
        [DataMember] public List<FeedbackRecord> FeedbackRecords = new List<FeedbackRecord>();
        [DataMember] public FeedbackMessage CurrentFeedbackMessage;
        /// <summary>
        /// -1 until an outlet id is stored.
        /// </summary>
        [DataMember] public int LastOutletId = -1;
        [DataMember] public bool NeedToAskFeedbackAfterBonuscardValidation;
        [DataMember] public bool AskToLeaveMarketFeedback;
        [DataMember] public long LastRateOnMarketAskTimestamp;
        [DataMember] public RateAppOnMarketAnswerType RateAppOnMarketAnswer = RateAppOnMarketAnswerType.Later;
        [DataMember] public bool UserValidatedPresent;
        [DataMember] public bool UserValidatedBonusCard;
        [DataMember] public long BonusCardValidationScreenShownTimestamp;
        [DataMember] public long HintBonusCardOnMainScreenShownTimestamp;
        [DataMember] public long HintUseBonusCardComixShownTimestamp;
        [DataMember] public long HintGetPresentComixShownTimestamp;
        [DataMember] public bool WasDigitalCodeHintShown;

        // promo codes
        [DataMember] public bool PromoCodeEnabled;
        [DataMember] public string TextToEnterPromoCode;
        [DataMember] public string TextToAskPromoCode;
        /// <summary>
        /// -1 means no promo code entered; ClearPromoCode puts it back to -1.
        /// </summary>
        [DataMember] public int EnteredPromoCode = -1;
        [DataMember] public bool DoNotAskUserAboutPromoCodeAnymore;
        [DataMember] public InviteFriendPromoCode InviteFriendPromoCode;
        [DataMember] public int OpenUrlTriggerCardId;

        // personal info
        [DataMember] public long UserDataLastEditTimestamp;
        [DataMember] public bool HasUnsentPersonalInfo;
        [DataMember] public bool NeedToSendUserDataInSync;
        [DataMember] public bool NeedToSendUserDataOnPisServer;

        // push and social networks
        [DataMember] public bool SubscriptionToPush;
        [DataMember] public bool IsSubscriptionToPushChanged;
        [DataMember] public bool AppleSubscriptionToPushStatus;
        [DataMember] public SocialAccount VkontakteAccount;
        [DataMember] public SocialAccount FacebookAccount;
        [DataMember] public SocialAccount GoogleAccount;
        [DataMember] public SocialAccount OdnoklassnikiAccount;
        [DataMember] public SocialAccount TwitterAccount;
        [DataMember] public string InstagramAccessToken;
        [DataMember] public List<Like> InstagramLikes = new List<Like>();
        [DataMember] public Like UserLikeTripadvisor;
        [DataMember] public List<SocialPost> UserSocialPosts = new List<SocialPost>();

        /// <summary>
        /// Stores an encrypted 0, so a new model starts with _securePointsAmount set to a value
        /// that decrypts to 0 points.
        /// </summary>
        public Model()
        {
            SetPointsAmount(0);
        }

        /// <summary>
        /// DataContract deserialization runs no constructor or field initializer, so the
        /// non-serialized SortedSections would otherwise stay null here; SortSections then fills it
        /// from the loaded sections and cards.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            SortedSections = new List<Section>();
            SortSections();
        }

        #region Points

        public int GetPointsAmount()
        {
            // A null or empty stored value reads as 0 points without calling the decryptor.
            return string.IsNullOrEmpty(_securePointsAmount) ? 0 : Crypto.LpDecryptInt(_securePointsAmount);
        }

        public void SetPointsAmount(int points)
        {
            _securePointsAmount = Crypto.LpEncryptInt(points);
        }

        #endregion

        #region Cards

        /// <summary>Shown cards and the loyalty cards</summary>
        public List<Card> AllShownCards
        {
            get
            {
                // A new list each call, so callers may add to it without changing ShownCards. The
                // order is shown cards, then bonus, discount and pay-with-points cards, each added
                // only when it is not null.
                var cards = new List<Card>(ShownCards);
                if (BonusCard != null) cards.Add(BonusCard);
                if (DiscountCard != null) cards.Add(DiscountCard);
                if (PayWithPointsCard != null) cards.Add(PayWithPointsCard);
                return cards;
            }
        }

        /// <summary>Every card known to the client</summary>
        public List<Card> AllCards
        {
            get
            {
                // AllShownCards already returns a fresh list, so appending the hidden cards here
                // leaves ShownCards untouched. The hidden cards come last.
                var cards = AllShownCards;
                cards.AddRange(HiddenCards);
                return cards;
            }
        }

        public Card GetCard(int id)
        {
            // The first match wins. If a shown card and a hidden card share an Id, the shown one
            // is returned.
            return AllCards.FirstOrDefault(card => card.Id == id);
        }

        public Card GetCardFromShown(int id)
        {
            return AllShownCards.FirstOrDefault(card => card.Id == id);
        }

        public void AddCardToShown(Card card)
        {
            // Removing every card with the same Id first means ShownCards never holds two copies
            // of one card. A card that is added again moves to the end of the list instead of
            // keeping its place.
            ShownCards.RemoveAll(shownCard => shownCard.Id == card.Id);
            ShownCards.Add(card);
        }

        public void RemoveCardFromShown(int id)
        {
            ShownCards.RemoveAll(card => card.Id == id);
        }

        public void UpdateCardInShown(Card card)
        {
            // Unlike AddCardToShown, this keeps the card's position and carries over the
            // client-side state through ReplaceCard.
            ReplaceCard(ShownCards, card);
        }

        public void AddCardToHidden(Card card)
        {
            HiddenCards.RemoveAll(hiddenCard => hiddenCard.Id == card.Id);
            HiddenCards.Add(card);
        }

        public void RemoveCardFromHidden(int id)
        {
            HiddenCards.RemoveAll(card => card.Id == id);
        }

        public void UpdateCardInHidden(Card card)
        {
            ReplaceCard(HiddenCards, card);
        }

        public void MoveCardFromShownToHidden(Card card)
        {
            // A null card is ignored. Otherwise the card is taken out of the shown list by Id and
            // added to the hidden list, where any older copy with the same Id is dropped first.
            if (card == null)
                return;
            RemoveCardFromShown(card.Id);
            AddCardToHidden(card);
        }

        public void MoveCardFromHiddenToShown(Card card)
        {
            if (card == null)
                return;
            RemoveCardFromHidden(card.Id);
            AddCardToShown(card);
        }

        // A new version replaces the card in place; what the client did with it (opened, shown counters) is kept.
        private static void ReplaceCard(List<Card> cards, Card card)
        {
            // If no card has the same Id, the new card is appended unchanged and none of the old
            // state is copied.
            int index = cards.FindIndex(oldCard => oldCard.Id == card.Id);
            if (index < 0)
            {
                cards.Add(card);
                return;
            }
            // The old copy is read before it is overwritten, because the new card takes its
            // WasOpened flag and loaded images from it.
            Card old = cards[index];
            card.WasOpened = old.WasOpened;
            KeepLoadedImages(old, card);
            // The shown-on-main-screen counter and the time it was last raised are copied only
            // when both the old and the new card are Coupons; otherwise the new card keeps its own
            // values.
            if (old is Coupon && card is Coupon)
            {
                ((Coupon) card).ShownOnMainScreenCounter = ((Coupon) old).ShownOnMainScreenCounter;
                ((Coupon) card).ShownOnMainScreenCounterLastIncrementTimestamp = ((Coupon) old).ShownOnMainScreenCounterLastIncrementTimestamp;
            }
            // The new card takes the old one's slot, so the list order stays the same.
            cards[index] = card;
        }

        // The same image of a new copy of a card keeps the bytes already loaded in RAM.
        private static void KeepLoadedImages(AbstractCard old, AbstractCard card)
        {
            // With no old card, as on the first sync, or with no new card, as when the server
            // sends null, there is nothing to copy.
            if (old == null || card == null)
                return;
            // Bytes are reused only when the image URL is the same. A changed URL leaves the new
            // card's image unset, so the new picture is not replaced by the old one.
            if (old.PreviewImage != null && card.PreviewImage != null && old.PreviewImage.ImageUrl == card.PreviewImage.ImageUrl)
                card.PreviewImage.Image = old.PreviewImage.Image;
            if (old.BigImage != null && card.BigImage != null && old.BigImage.ImageUrl == card.BigImage.ImageUrl)
                card.BigImage.Image = old.BigImage.Image;
        }

        /// <summary>Sets the bonus card of the last sync (null when the server sent none); true when it changed</summary>
        public bool SetBonusCard(BonusCard card)
        {
            // Uses the static object.Equals, so two nulls count as unchanged and null against a
            // card counts as changed. Whether two different instances count as equal depends on
            // the card type's Equals.
            bool changed = !Equals(BonusCard, card);
            // Must run before the field is overwritten, because it reads the previous card's
            // images.
            KeepLoadedImages(BonusCard, card);
            BonusCard = card;
            return changed;
        }

        public bool SetDiscountCard(DiscountCard card)
        {
            bool changed = !Equals(DiscountCard, card);
            KeepLoadedImages(DiscountCard, card);
            DiscountCard = card;
            return changed;
        }

        public bool SetPayWithPointsCard(PayWithPointsCard card)
        {
            bool changed = !Equals(PayWithPointsCard, card);
            KeepLoadedImages(PayWithPointsCard, card);
            PayWithPointsCard = card;
            return changed;
        }

        #endregion

        #region Sections

        public void AddSection(Section section)
        {
            // Any section with the same Id is dropped first, so the new section ends up last and
            // there is never a duplicate Id. UpdateSection keeps the old position instead.
            Sections.RemoveAll(oldSection => oldSection.Id == section.Id);
            Sections.Add(section);
        }

        public void UpdateSection(Section section)
        {
            int index = Sections.FindIndex(oldSection => oldSection.Id == section.Id);
            if (index < 0)
                Sections.Add(section);
            else
                Sections[index] = section;
        }

        public void RemoveSection(int id)
        {
            Sections.RemoveAll(section => section.Id == id);
        }

        /// <summary>
        /// Puts the shown cards into their sections (by priority), the child sections into their parents, and builds SortedSections:
        /// the parent sections by priority, each followed by its child sections; sections without cards are left out
        /// </summary>
        public void SortSections()
        {
            // Sections can be missing after deserialization, since field initializers don't run
            // then; an empty list lets the rest run.
            if (Sections == null)
                Sections = new List<Section>();

            var cards = AllShownCards;
            foreach (Section section in Sections)
            {
                // Each section, parent or child, gets its cards matched by SectionId from the
                // shown and loyalty cards. Cards whose SectionId matches no section appear in no
                // section.
                section.Cards = cards.Where(card => card.SectionId == section.Id).Cast<AbstractCard>().ToList();
                // Sorts by card priority using AbstractCard.PriorityComparator.
                section.Cards.Sort(AbstractCard.PriorityComparator);
            }

            var children = Sections.OfType<ChildSection>().ToList();
            children.Sort(AbstractSection.PriorityComparator);
            var parents = Sections.OfType<ParentSection>().ToList();
            parents.Sort(AbstractSection.PriorityComparator);

            var sorted = new List<Section>();
            foreach (ParentSection parent in parents)
            {
                // A parent's ChildSections keeps only children that have cards. Because children
                // were sorted first, they stay in priority order.
                parent.ChildSections = children.Where(child => child.ParentSectionId == parent.Id && child.Cards.Count > 0).ToList();
                // A parent with no cards of its own stays only if a child has cards. For example,
                // a parent with 0 cards and one child with 2 cards is shown, followed by that
                // child.
                if (parent.Cards.Count == 0 && parent.ChildSections.Count == 0)
                    continue;
                sorted.Add(parent);
                sorted.AddRange(parent.ChildSections);
            }
            // child sections whose parent is unknown are shown on their own
            sorted.AddRange(children.Where(child => child.Cards.Count > 0 && parents.All(parent => parent.Id != child.ParentSectionId)));
            // Orphan children, meaning children with cards whose ParentSectionId matches no
            // parent, come after all parents and their children, in their own priority order.
            SortedSections = sorted;
        }

        /// <summary>A copy of the sections to show</summary>
        public List<Section> SectionsToView => new List<Section>(SortedSections ?? new List<Section>());

        #endregion

        #region Features, cities, languages, time

        public bool IsFeatureActive(string feature)
        {
            // A null Features list counts as no feature active. Names are matched exactly and are
            // case-sensitive.
            return Features != null && Features.Contains(feature);
        }

        public bool IsMulticodeActive()
        {
            return IsFeatureActive("multicode");
        }

        /// <summary>The server offers several languages and the user has not chosen one from their list yet</summary>
        public bool ShouldAskLanguage()
        {
            // Example: MultiLanguage true and SelectedLanguageId 5 with an empty Languages list
            // still asks. A single-language partner never asks, whatever the selection.
            return MultiLanguage && (SelectedLanguageId == 0 || Languages == null || Languages.Count == 0);
        }

        /// <summary>The server offers several cities and the user has not chosen one from their list yet</summary>
        public bool ShouldAskCity()
        {
            // Asks when no city is selected, or when both the city and district lists are empty.
            // One non-empty list plus a selected id is enough not to ask.
            return MultiCity && (SelectedCityId == 0 || ((Cities == null || Cities.Count == 0) && (Districts == null || Districts.Count == 0)));
        }

        /// <summary>Offset of the partner's time zone ("UTC+03:00") in milliseconds</summary>
        public long GetTimeZoneOffsetMillis()
        {
            // A null or blank offset counts as UTC, 0 ms.
            if (string.IsNullOrWhiteSpace(TimeZoneOffset))
                return 0;
            // The prefix is removed case-insensitively, so "utc+3" becomes "+3". A bare "UTC"
            // leaves an empty string, which returns 0.
            string offset = TimeZoneOffset.Trim().ToUpperInvariant().Replace("UTC", "").Replace("GMT", "");
            if (offset.Length == 0)
                return 0;
            // The sign is read before TrimStart removes it. Example: "UTC-03:30" gives sign -1 and
            // then "03:30".
            int sign = offset[0] == '-' ? -1 : 1;
            offset = offset.TrimStart('+', '-');
            string[] parts = offset.Split(':');
            int hours, minutes = 0;
            // Minutes are optional, so "+3" gives 3 h 0 min. A non-number in either part logs a
            // warning and returns 0 instead of throwing.
            if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out hours) ||
                (parts.Length > 1 && !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out minutes)))
            {
                LpLogger.LOG_W("Wrong time zone offset: " + TimeZoneOffset);
                return 0;
            }
            // Uses long arithmetic, so large values don't overflow int. Example: "-03:30" → -1 ×
            // (180 + 30) × 60 × 1000 = -12,600,000 ms.
            return sign * (hours * 60L + minutes) * 60 * 1000;
        }

        /// <summary>The phone to call the tech support when the partner gave none</summary>
        public Phone DefaultTechSupportPhone
        {
            get
            {
                // PartnerInfo.PartnerPhone comes first; TechSupportPhone is not looked at here.
                if (PartnerInfo != null && PartnerInfo.PartnerPhone != null)
                    return PartnerInfo.PartnerPhone;
                // Next comes the first phone of the first outlet that has any. A null PartnerInfo
                // or Outlets list yields null through the ?. chain.
                var outletPhone = PartnerInfo?.Outlets?.SelectMany(outlet => outlet.Phones).FirstOrDefault();
                // When no phone is found, a Phone made of two empty strings is returned, never
                // null.
                return outletPhone ?? new Phone("", "");
            }
        }

        #endregion

        #region Promo code

        public void ClearPromoCode()
        {
            // -1 is the "none entered" value that EnteredPromoCode starts with.
            EnteredPromoCode = -1;
        }

        #endregion

        #region Pendings

        /// <summary>
        /// Removes the pendings the server answered (same type, card and use timestamp); a rejected use shows its cause
        /// </summary>
        public void ApplyPendingResponses(List<PendingResponse> pendingResponses)
        {
            // A null list means the server answered nothing about pendings, so every pending is
            // kept.
            if (pendingResponses == null)
                return;
            foreach (PendingResponse response in pendingResponses)
            {
                // A pending matches only when its type, card id and use timestamp all agree. Every
                // match is removed, and this happens whether the use was accepted or rejected.
                int removed = Pendings.RemoveAll(pending => pending.PendingType == response.Type &&
                                                            pending.CardId == response.CardId &&
                                                            pending.UseTimestamp == response.ClientTimestamp);
                // An answer with no matching pending is only logged. Nothing else changes.
                if (removed == 0)
                {
                    LpLogger.LOG_W("No pending for answer: " + response.Type + " card " + response.CardId + " at " + response.ClientTimestamp);
                }
                if (!response.Accepted)
                {
                    LpLogger.LOG_W("Pending rejected: " + response.Type + " card " + response.CardId + ": " + response.ErrorCause);
                    if (!string.IsNullOrWhiteSpace(response.ErrorCause))
                    {
                        // A cause message is shown only when the server sent a non-blank
                        // ErrorCause. Otherwise the rejection is only logged.
                        MessagesConstructor.CreateOkMessage(response.ErrorCause);
                    }
                }
            }
        }

        #endregion

        #region Personal info

        public List<QuestionField> GetSortedPersonalInfoQuestions()
        {
            if (PartnerInfo == null || PartnerInfo.Questions == null)
                return new List<QuestionField>();
            // Sorts a copy, so the order of PartnerInfo.Questions is left unchanged.
            var questions = new List<QuestionField>(PartnerInfo.Questions);
            questions.Sort(Field.PriorityComparator);
            return questions;
        }

        public bool AllPersonalInfoEntered()
        {
            // All() on an empty sequence is true, so this returns true when there are no required
            // questions or no PartnerInfo at all.
            return GetSortedPersonalInfoQuestions().Where(question => question.Required).All(question => question.HasAnswer());
        }

        /// <summary>After the user changed personal info: send it to the user-data server when there is one, else in sync</summary>
        public void SetCorrectUserDataFlags()
        {
            // Exactly one of the two flags ends up true: the user-data server when an address is
            // set, otherwise the sync.
            NeedToSendUserDataOnPisServer = !string.IsNullOrWhiteSpace(UserDataServerAddress);
            NeedToSendUserDataInSync = !NeedToSendUserDataOnPisServer;
        }

        /// <summary>
        /// Puts the answers on the partner's personal info questions with the same ids; needToSendInSync marks them to go with the next sync
        /// </summary>
        public static void ApplyEnteredAnswers(List<EnteredAnswer> enteredAnswers, bool needToSendInSync)
        {
            // Static, so it always changes the engine's current model.
            var model = Engine.Instance.Model;
            if (enteredAnswers == null || model.PartnerInfo == null || model.PartnerInfo.Questions == null)
                return;
            // Null answers are skipped, and answers for question ids the partner doesn't have are
            // ignored.
            foreach (EnteredAnswer enteredAnswer in enteredAnswers.Where(answer => answer != null))
            {
                QuestionField question = model.PartnerInfo.Questions.FirstOrDefault(q => q.Id == enteredAnswer.QuestionId);
                if (question != null)
                {
                    // A new EnteredAnswer is built around the partner's own question, so its Field
                    // is set even when the incoming answer was deserialized without one.
                    question.EnteredAnswer = new EnteredAnswer(question, enteredAnswer.Value);
                }
            }
            // The flag is only ever set here, never cleared. Passing false leaves any earlier
            // request to send in place.
            if (needToSendInSync)
            {
                model.NeedToSendUserDataInSync = true;
            }
        }

        /// <summary>
        /// Puts the answers on the delivery questions; personal info questions with the same meta data and no answer get them too
        /// </summary>
        public static void ApplyDeliveryEnteredAnswers(List<EnteredAnswer> enteredAnswers, List<QuestionField> questions)
        {
            // Either list being null leaves every question unchanged.
            if (enteredAnswers == null || questions == null)
                return;
            var model = Engine.Instance.Model;
            foreach (EnteredAnswer enteredAnswer in enteredAnswers.Where(answer => answer != null))
            {
                QuestionField question = questions.FirstOrDefault(q => q.Id == enteredAnswer.QuestionId);
                if (question == null)
                    continue;
                // The delivery question always takes the new value, overwriting any earlier
                // answer.
                question.EnteredAnswer = new EnteredAnswer(question, enteredAnswer.Value);

                // Answers on questions with Default meta data stay on the delivery question only.
                // Copying needs a typed meta such as phone or name and personal info questions to
                // copy into.
                if (question.MetaData == QuestionFieldMeta.Default || model.PartnerInfo == null || model.PartnerInfo.Questions == null)
                    continue;
                // Only personal questions that have no answer yet are filled, so an answer the
                // user already gave is never overwritten.
                foreach (QuestionField personal in model.PartnerInfo.Questions.Where(q => q.MetaData == question.MetaData && !q.HasAnswer()))
                {
                    personal.EnteredAnswer = new EnteredAnswer(personal, enteredAnswer.Value);
                    // Set only when something was actually copied into personal info.
                    model.HasUnsentPersonalInfo = true;
                }
            }
        }

        #endregion
    }
}
