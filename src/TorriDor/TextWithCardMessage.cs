/*
 * Server message that points to a card by CardId. More info logs an analytics event and opens the
 * card as if it were clicked on the main screen, while Close has no action. The frontend builds a
 * dedicated view for it.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{

    [Serializable, DataContract]
    public class TextWithCardMessage : ServerMessage
    {
        [DataMember]
        public readonly int CardId;
        public TextWithCardMessage(int cardId, string text, long expirationTimestamp) : base(ServerMessageTypes.TextWithCard, text, expirationTimestamp)
        {
            CardId = cardId;
            SetPositiveButton(I18N.MORE_INFO, () =>
            {
                LpBackend.Instance.Analytics.GoogleAnalytics.OPEN_CARD_FROM_PUSH_NOTIFICATION(cardId);
                LpBackend.Instance.OnClickedCardOnMainScreen(cardId);
            });
            SetNegativeButton(I18N.CLOSE, null);
        }
        /// <summary>
        /// Searches the model's cards on each call and returns null when no card has CardId.
        /// </summary>
        public AbstractCard GetCard()
        {
            return Engine.Instance.Model.AllCards.FirstOrDefault(card => card.Id == CardId);
        }

        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateTextWithCardMessage(this);
        }
    }
}
