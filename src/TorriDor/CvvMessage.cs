using BackendLibrary;

namespace TorriDor
{
    /// <summary>Подсказка "где найти CVV" на экране ввода банковской карты</summary>
    public class CvvMessage : Message
    {
        public CvvMessage(string text, string buttonText) : base(text, null, -1, 0)
        {
            // The only button is a positive one with no handler, and it closes the hint.
            SetPositiveButton(buttonText, null);
        }

        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateCvvHintMessage(this);
        }
    }
}
