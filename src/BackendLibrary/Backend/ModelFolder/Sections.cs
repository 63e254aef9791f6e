using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.UtilsFolder;

namespace BackendLibrary.Backend.ModelFolder
{
    /// <summary>
    /// A group of cards with a header (sections of the main screen, menu categories, bill categories)
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class AbstractSection : IMainScreenElement
    {
        [DataMember] public int Id;
        [DataMember] public int Priority;
        [DataMember] public string HeaderText;
        [DataMember] public string Description;
        [DataMember] public long Version;
        [DataMember] public LPImage HeaderImage;
        /// <summary>
        /// The DataContractSerializer skips this initializer, so a deserialized section has only
        /// the list it was saved with.
        /// </summary>
        [DataMember] public List<AbstractCard> Cards = new List<AbstractCard>();

        protected AbstractSection(int id, int priority, string headerText)
            : this(id, priority, headerText, null, 0, null)
        {
        }

        protected AbstractSection(int id, int priority, string headerText, string description, long version, LPImage headerImage)
        {
            Id = id;
            Priority = priority;
            HeaderText = headerText;
            Description = description;
            Version = version;
            HeaderImage = headerImage;
        }

        public virtual MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            // Child sections override this to be shown as tiles.
            return MainScreenElementType.SectionHeaderElement;
        }

        /// <summary>Higher priority first</summary>
        public static int PriorityComparator(AbstractSection first, AbstractSection second)
        {
            // Priorities 5 and 2 order 5 first; equal priorities compare as 0, so their relative
            // order is left to the sort.
            if (first.Priority != second.Priority)
            {
                if (first.Priority <= second.Priority)
                    return 1;
                return -1;
            }
            return 0;
        }

        public override string ToString()
        {
            return GetType().Name + " " + Id + " (" + HeaderText + ")";
        }
    }

    /// <summary>
    /// Section of the main screen (sync "sections"); its cards are the shown cards with its section-id
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class Section : AbstractSection
    {
        protected Section(int id, int priority, string name, string description, long version, LPImage headerImage)
            : base(id, priority, name, description, version, headerImage)
        {
        }

        public static Section GetSectionById(int id)
        {
            var sections = Engine.Instance?.Model?.Sections;
            // Null when the engine, the model or its sections are missing, or when no section has
            // this id.
            return sections?.FirstOrDefault(section => section.Id == id);
        }
    }

    /// <summary>
    /// Top level section: header, its first CardsCountToShow cards on the main screen (or a slideshow), and its child sections
    /// </summary>
    [Serializable]
    [DataContract]
    public class ParentSection : Section
    {
        [DataMember] public int CardsCountToShow;
        [DataMember] public bool IsSlideshow;
        /// <summary>
        /// Rebuilt at run time and never stored, so after deserialization the list is recreated
        /// empty in OnDeserialized.
        /// </summary>
        [IgnoreDataMember] [NonSerialized] public List<ChildSection> ChildSections = new List<ChildSection>();

        public ParentSection(int id, int priority, string name, long version, string description, int cardsCountToShow)
            : base(id, priority, name, description, version, LPImage.CreateParentSectionImage(id, version, null))
        {
            CardsCountToShow = cardsCountToShow;
        }

        /// <summary>The first slideshow section of the main screen is shown as the big slideshow on top</summary>
        public bool IsBigSlideshowEnabled()
        {
            if (!IsSlideshow || Cards.Count == 0)
                return false;
            // Without sorted sections nothing can be found, and this section is then treated as
            // the big one.
            var sorted = Engine.Instance?.Model?.SortedSections;
            // Only ParentSections that are slideshows and have cards compete; the first in sorted
            // order wins.
            var firstSlideshow = sorted?.OfType<ParentSection>().FirstOrDefault(section => section.IsSlideshow && section.Cards.Count > 0);
            return firstSlideshow == null || firstSlideshow.Id == Id;
        }

        /// <summary>Other slideshow sections are shown as a small slideshow below their header</summary>
        public bool IsSmallSlideshowEnabled()
        {
            // Every non-empty slideshow is either the big one or a small one, never both.
            return IsSlideshow && Cards.Count > 0 && !IsBigSlideshowEnabled();
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The DataContractSerializer runs neither constructors nor field initializers, so
            // without this the list would be null.
            ChildSections = new List<ChildSection>();
        }
    }

    /// <summary>
    /// Section inside a parent section, shown as a tile (its image or its colored header) that opens the section
    /// </summary>
    [Serializable]
    [DataContract]
    public class ChildSection : Section
    {
        [DataMember] public int ParentSectionId;
        [DataMember] public bool NeedToShowImage;
        /// <summary>
        /// Raw color bytes, stored as received.
        /// </summary>
        [DataMember] public byte[] BackgroundColor;
        [DataMember] public byte[] TextColor;
        [DataMember] public bool IsWide;

        public ChildSection(int id, int priority, string name, int parentSectionId, long version, string description, bool needToShowImage, string imageUrl)
            : base(id, priority, name, description, version, LPImage.CreateChildSectionImage(id, version, imageUrl))
        {
            ParentSectionId = parentSectionId;
            NeedToShowImage = needToShowImage;
        }

        public override MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            // IsWide picks the wide tile; the image or colored header is decided elsewhere by
            // NeedToShowImage.
            return IsWide ? MainScreenElementType.ChildSectionWideElement : MainScreenElementType.ChildSectionElement;
        }
    }
}
