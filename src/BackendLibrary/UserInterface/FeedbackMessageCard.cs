/*
 * Describes a main-screen element that carries a rating value and always reports itself as a
 * feedback element, with its message text taken from the engine's partner info.
 */
using BackendLibrary;
using BackendLibrary.UserInterface;

namespace BackendLibrary.UserInterface
{
    public class FeedbackMessageCard: IMainScreenElement
    {
        public int CurrentRating { get; set; }

        /// <summary>
        /// Read on every access, so it follows later changes to the partner info.
        /// </summary>
        public string MessageText => global::BackendLibrary.Backend.EngineFolder.Engine.Instance.Model.PartnerInfo.TextLeaveFeedbackAfterBonusCardValidation;

        public FeedbackMessageCard(int currentRating)
        {
            CurrentRating = currentRating;
        }

        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            return MainScreenElementType.FeedbackElement;
        }
    }
}
