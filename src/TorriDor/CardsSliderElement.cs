/*
 * Main-screen element that holds only a section id and always reports itself as a cards slider,
 * whatever screen type the caller passes.
 */
using BackendLibrary;
using BackendLibrary.UserInterface;

namespace TorriDor
{
    public class CardsSliderElement : IMainScreenElement
    {
        public int SectionId { get; set; }

        public CardsSliderElement(int sectionId)
        {
            this.SectionId = sectionId;
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            return MainScreenElementType.CardsSliderElement;
        }
    }
}
