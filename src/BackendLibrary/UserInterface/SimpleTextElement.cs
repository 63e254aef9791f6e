namespace BackendLibrary.UserInterface
{
    /// <summary>
    /// A text row in a list of main screen elements (section or category description)
    /// </summary>
    public class SimpleTextElement : IMainScreenElement
    {
        public string Text { get; set; }

        public SimpleTextElement(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Always returns TextElement, whatever screen type is passed, so this row has one card
        /// type on every screen.
        /// </summary>
        public MainScreenElementType GetScreenCardType(ApplicationScreenType type = ApplicationScreenType.Default)
        {
            return MainScreenElementType.TextElement;
        }
    }
}
