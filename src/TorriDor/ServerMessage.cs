/*
 * Base for server-sent messages: each one carries a type tag, text and expiration, may show only
 * on the main or full-section screen, and defaults to a plain OK button. CreateMessageFromCached
 * turns a cached message back into a usable one. It reapplies the OK button and screen condition,
 * then rebuilds the subtypes whose constructors attach button actions, copying the Id.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    /// <summary>
    /// Class for messages that will appear from server
    /// </summary>
    [Serializable, DataContract]
    public abstract class ServerMessage : Message
    {
        public enum ServerMessageTypes
        {
            TextOnly,
            TextWithPoints,
            TextWithCard,
            OpenUrl,
            MakeCall,
            PointsOnly,
            LeaveFeedback
        }

        [DataMember]
        public readonly ServerMessageTypes Type;

        protected ServerMessage(ServerMessageTypes type, string text, long expirationTimestamp,
            string header = null, long id = -1)
            : base(text, header, id, expirationTimestamp)
        {
            Type = type;
            SetExtraConditionsToCheckIfMessageCanBeShown(
                CreateScreenCondition(ApplicationScreenType.MainScreen,
                    ApplicationScreenType.FullSectionScreen));
            SetPositiveButton(I18N.OK, null);
        }

        /// <summary>
        /// OpenUrl, MakeCall, TextWithCard and LeaveFeedback messages come back as new objects
        /// built from their serialized fields. Any other type, such as TextOnlyMessage or
        /// TextWithPointsMessage, is returned as the same object with only the changes above.
        /// </summary>
        public static ServerMessage CreateMessageFromCached(ServerMessage message)
        {
            message.SetPositiveButton(I18N.OK, null);
            message.SetExtraConditionsToCheckIfMessageCanBeShown(
                CreateScreenCondition(ApplicationScreenType.MainScreen,
                    ApplicationScreenType.FullSectionScreen));
            if (message is OpenUrlMessage msg)
            {
                // The subtype constructors pass id -1 to the base, so the cached Id is copied in
                // an initializer.
                return new OpenUrlMessage(msg.Url, message.Text, msg.ButtonText, message.ExpirationTimestamp)
                    { Id = message.Id };
            }
            if (message is MakeCallMessage call)
            {
                return new MakeCallMessage(call.Phone, message.Text, message.ExpirationTimestamp) { Id = message.Id };
            }
            if (message is TextWithCardMessage card)
            {
                return new TextWithCardMessage(card.CardId, message.Text, message.ExpirationTimestamp)
                    { Id = message.Id };
            }
            if (message is LeaveFeedbackMessage fb)
            {
                return new LeaveFeedbackMessage(fb.FeedbackType, fb.ClientCouponId, fb.OrderId, 
                        fb.LastOutletId, fb.IsFullView, message.Text, message.ExpirationTimestamp, fb.NeedToShowOutletsButtonFeedback)
                    { Id = message.Id };
            }
            return message;

        }
    }
}
