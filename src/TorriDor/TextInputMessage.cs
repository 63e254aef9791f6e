/*
 * Message with a text field whose keyboard kind is set by KeyboardType. The positive button passes
 * the typed text to positiveAction, read from the frontend message, which must implement
 * IMessageWithTextField. The negative button runs negativeAction, which may be left null.
 */
using BackendLibrary;

namespace TorriDor
{
    public class TextInputMessage : Message
    {
        public enum KeyboardTypes
        {
            Digits,
            Email,
            Default
        }

        public KeyboardTypes KeyboardType;
        public TextInputMessage(KeyboardTypes type, string text, string okButtonText, string cancelButtonText,
            System.Action<string> positiveAction, System.Action negativeAction = null) : base(text, null, -1, 0)
        {
            KeyboardType = type;
            SetNegativeButton(cancelButtonText, negativeAction);
            SetPositiveButton(okButtonText, () =>
            {
                positiveAction((FrontendMessage as IMessageWithTextField).GetTextFieldAnswer());
            });
        }
        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateMessageWithTextField(this);
        }
    }
}
