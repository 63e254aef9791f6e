/*
 * Lists the kinds of element a main screen item can report through
 * IMainScreenElement.GetScreenCardType.
 */
using BackendLibrary.Backend;
using BackendLibrary.Backend.BlackboxFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Internal;

namespace BackendLibrary.UserInterface
{
    public enum MainScreenElementType
    {
        ImageElement,
        FeedbackElement,
        SectionHeaderElement,
        ChildSectionElement,
        ChildSectionWideElement,
        SpecialCardElement,
        WideCardElement,
        SimpleCardElement,
        /// <summary>
        /// Default is the ninth member, so its value is 8 and not 0; default(MainScreenElementType)
        /// is ImageElement.
        /// </summary>
        Default,
        TextElement,
        BillCardElement,
        DeliveryImageCard,
        DeliveryTextCard,
        ButtonTextElement,
        DOMenuPosition,
        DOCategory,
        DOCategoryDescription,
        DOOrderStatusCard,
        CardsSliderElement,
        SectionSmallSlideshowElement,
        SectionBigSlideshowElement,
    }
}
