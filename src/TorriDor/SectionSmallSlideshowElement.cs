/*
 * Wraps a section as a main-screen element of the small slideshow type; the screen type argument
 * does not change the reported type.
 */
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.UserInterface;

namespace TorriDor
{
    public class SectionSmallSlideshowElement : IMainScreenElement
    {
        public ParentSection Section { get; set; }

        public SectionSmallSlideshowElement(ParentSection section)
        {
            Section = section;
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            return MainScreenElementType.SectionSmallSlideshowElement;
        }
    }
}
