/*
 * Wraps a section as a main-screen element of the large slideshow type.
 */
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.UserInterface;

namespace TorriDor
{
    public class SectionBigSlideshowElement : IMainScreenElement
    {
        public ParentSection Section { get; set; }

        /// <summary>
        /// Returns the section's first card, so Section must hold at least one card when this is
        /// read.
        /// </summary>
        public AbstractCard FakeCard => Section.Cards[0];

        public SectionBigSlideshowElement(ParentSection section)
        {
            Section = section;
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            return MainScreenElementType.SectionBigSlideshowElement;
        }
    }
}
