/*
 * Server message with a button that opens Url through the backend and a Cancel button with no
 * action.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    [Serializable, DataContract]
    public class OpenUrlMessage : ServerMessage
    {
        [DataMember]
        public readonly string Url;
        [DataMember]
        public readonly string ButtonText;
        public OpenUrlMessage(string url, string text, string buttonText, long expirationTimestamp) : base(ServerMessageTypes.OpenUrl, text, expirationTimestamp)
        {
            Url = url;
            // Null, empty or whitespace button text falls back to I18N.GO. ButtonText keeps the
            // replaced value, so a rebuilt cached message shows the same label.
            if (string.IsNullOrWhiteSpace(buttonText))
            {
                buttonText = I18N.GO;
            }
            ButtonText = buttonText;
            SetPositiveButton(buttonText, () =>
            {
                LpBackend.Instance.OpenUrl(url, true, false);
            });
            SetNegativeButton(I18N.CANCEL, null);
        }
    }
}
