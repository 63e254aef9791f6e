/*
 * Abstract base for cards placed on the app screens, holding their serialized identity, ordering
 * and image data. Two cards are equal when they share runtime type, Id and Version, and the hash
 * code mixes the same Id and Version. GetScreenCardType picks a layout element from the subclass,
 * active features, menu view and owning section. The two static comparators sort cards by
 * descending rank and priority.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.UtilsFolder;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.ModelFolder
{
    [DataContract]
    [Serializable]
    public abstract class AbstractCard : IMainScreenElement
    {
        [DataMember] public long Version;
        [DataMember] public int Id;
        [DataMember] public long Priority;
        [DataMember] public string PreviewText;
        [DataMember] public int SectionId;
        [DataMember] public LPImage PreviewImage;
        [DataMember] public LPImage BigImage;

        /// <summary>
        /// MainScreenRank is neither a DataMember nor kept under [Serializable], so it is 0 after
        /// deserialization. MainScreenComparator sees 0 for such cards until the rank is set again.
        /// </summary>
        [NonSerialized] public int MainScreenRank;

        protected AbstractCard(int id, long version, string previewText, int sectionId, long priority, string imageUrl)
        {
            Id = id;
            Version = version;
            Priority = priority;
            PreviewText = previewText;
            SectionId = sectionId;
            PreviewImage = LPImage.CreatePreviewImage(this, imageUrl);
            BigImage = LPImage.CreateCardImage(this, imageUrl);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(" - Id: " + Id);
            sb.AppendLine(" - Name: " + PreviewText);
            return sb.ToString();
        }


        /// <summary>
        /// Identity is Id plus Version, so the same card at a newer version counts as a different
        /// card.
        /// </summary>
        protected bool Equals(AbstractCard other)
        {
            return Id == other.Id && Version == other.Version;
        }

        public override bool Equals(object otherCard)
        {
            if (otherCard == null)
            {
                return false;
            }
            if (ReferenceEquals(this, otherCard))
            {
                return true;
            }
            if (otherCard.GetType() != GetType())
            {
                return false;
            }

            return Equals((AbstractCard) otherCard);
        }

        public override int GetHashCode()
        {
            // unchecked lets Id*397 wrap on overflow instead of throwing. For example, Id 2 and
            // Version 5 give 794 ^ 5 = 799, since a small non-negative long hashes to itself.
            unchecked
            {
                return (Id*397) ^ Version.GetHashCode();
            }
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type)
        {
            try
            {
                // For menu cards of type MenuItem with delivery active, list view gives
                // DeliveryTextCard and any other view gives DeliveryImageCard. Without delivery
                // they are simple cards.
                if (this is MenuCard && ((MenuCard) this).MenuCardType == MenuCardType.MenuItem)
                {
                    if (Engine.Instance.Model.IsFeatureActive("delivery") &&
                        LpBackend.Instance.Menu.MenuViewType == BackendLibrary.Backend.ModelFolder.Menu.ViewType.ListView)
                        return MainScreenElementType.DeliveryTextCard;
                    else if (Engine.Instance.Model.IsFeatureActive("delivery"))
                        return MainScreenElementType.DeliveryImageCard;
                    return MainScreenElementType.SimpleCardElement;
                }
                if (this is Bill)
                {
                    return MainScreenElementType.BillCardElement;
                }
                // The section is looked up by SectionId in a copy of Sections, and a card whose
                // section is not found gets Default.
                var section = new List<Section>(Engine.Instance.Model.Sections).FirstOrDefault(candidate => candidate.Id == SectionId);
                if (section == null) return MainScreenElementType.Default;
                // A lone LoyaltyCard or ShowMenuCard in its section gets the special layout,
                // before any child or parent section rule is checked.
                if (section.Cards.Count == 1)
                {
                    if (this is LoyaltyCard || this is ShowMenuCard)
                        return MainScreenElementType.SpecialCardElement;
                }
                if (section is ChildSection) return MainScreenElementType.SimpleCardElement;
                if (section is ParentSection)
                {
                    // On the main screen a parent section shows CardsCountToShow cards, and
                    // elsewhere it shows all of them. The clamp below caps the number at the real
                    // card count, so CardsCountToShow 4 with 3 cards gives 3.
                    var cardsToShow = (type == ApplicationScreenType.MainScreen)
                        ? ((ParentSection) section).CardsCountToShow
                        : section.Cards.Count;
                    if (((ParentSection) section).CardsCountToShow > section.Cards.Count)
                    {
                        cardsToShow = section.Cards.Count;
                    }
                    // With an odd visible count, the section's first card on the main screen is
                    // wide and the rest are simple; 3 shown cards make index 0 a WideCardElement.
                    // This never applies off the main screen.
                    if (cardsToShow == 1 || cardsToShow % 2 == 1)
                    {
                        if (type == ApplicationScreenType.MainScreen && section.Cards.IndexOf(this) == 0)
                        {
                            return MainScreenElementType.WideCardElement;
                        }
                    }
                }
                return MainScreenElementType.SimpleCardElement;
            }
            catch
            {
                return MainScreenElementType.SimpleCardElement;
            }
        }

        /// <summary>
        /// Sorts by descending Priority. Priority 10 against 3 returns -1, so the priority-10 card
        /// comes first, and equal priorities return 0.
        /// </summary>
        public static int PriorityComparator(AbstractCard first, AbstractCard second)
        {
            if (first.Priority != second.Priority)
            {
                if (first.Priority <= second.Priority)
                    return 1;
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Sorts by descending MainScreenRank and breaks ties with PriorityComparator, so rank 2
        /// precedes rank 1 whatever the priorities are.
        /// </summary>
        public static int MainScreenComparator(AbstractCard first, AbstractCard second)
        {
            if (first.MainScreenRank != second.MainScreenRank)
            {
                if (first.MainScreenRank <= second.MainScreenRank)
                    return 1;
                return -1;
            }
            return PriorityComparator(first, second);
        }

        /// <summary>
        /// Returns the slideshow button caption for menu, bonus, discount and pay-with-points
        /// cards, and null for any other card; the first matching type check wins.
        /// </summary>
        internal string GetBigSlideshowButtonText()
        {
            if (this is ShowMenuCard)
                return I18N.MENU_SLIDESHOW_SECTION_ACTION_TEXT;
            if (this is BonusCard)
                return I18N.BC_SLIDESHOW_SECTION_ACTION_TEXT;
            if (this is DiscountCard)
                return I18N.DC_SLIDESHOW_SECTION_ACTION_TEXT;
            if (this is PayWithPointsCard)
                return I18N.PWP_SLIDESHOW_SECTION_ACTION_TEXT;
            return null;
        }
    }
}
