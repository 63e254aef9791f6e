using BackendLibrary;

namespace TorriDor
{
    /// <summary>Сообщение "телефон не найден во внешней системе" с кнопками звонка в поддержку</summary>
    public class ExternalSupportMessage : Message
    {
        /// <summary>
        /// No buttons are set here.
        /// </summary>
        public ExternalSupportMessage(string text) : base(text, null, -1, 0)
        {
        }

        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateExternalSupportMessage(this);
        }
    }
}
