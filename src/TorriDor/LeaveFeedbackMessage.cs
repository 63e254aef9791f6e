/*
 * Server message asking for a star rating and feedback text about a coupon or order, carrying the
 * ids needed to report the answer. Done reads the stars, text and chosen outlet from the frontend
 * message and submits them, then returns to the main screen and saves. Later saves and reports the
 * postponement with the stored last outlet. Both buttons clear the model flag that asks for
 * feedback after bonus card validation.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.AnalyticsFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    [Serializable, DataContract]
    public class LeaveFeedbackMessage : ServerMessage
    {
        /// <summary>
        /// These serialized fields let ServerMessage.CreateMessageFromCached rebuild the message,
        /// button actions included, through this constructor.
        /// </summary>
        [DataMember]
        public readonly int ClientCouponId;
        [DataMember]
        public readonly int OrderId;
        [DataMember]
        public readonly int LastOutletId;
        [DataMember]
        public bool IsFullView;
        [DataMember]
        public bool NeedToShowOutletsButtonFeedback;
        [DataMember]
        public readonly FeedbackType FeedbackType;

        public LeaveFeedbackMessage(FeedbackType feedbackType, int ccid, int orderId, int lastOutletId, bool isFullView, 
            string text, long expirationTimestamp, bool needToShowOutletsButtonFeedback)
            : base(ServerMessageTypes.LeaveFeedback, text, expirationTimestamp)
        {
            ClientCouponId = ccid;
            OrderId = orderId;
            FeedbackType = feedbackType;
            LastOutletId = lastOutletId;
            NeedToShowOutletsButtonFeedback = needToShowOutletsButtonFeedback;
            IsFullView = isFullView;
            
            // Set after the default OK button from the ServerMessage constructor.
            SetPositiveButton(I18N.DONE, () =>
            {
                
                Engine.Instance.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
                // The frontend message must implement IMessageWithStarsAndTextField; its values
                // are read only when Done is pressed.
                string fbText = (FrontendMessage as IMessageWithStarsAndTextField).GetTextFieldAnswer();
                int rating = (FrontendMessage as IMessageWithStarsAndTextField).GetRatingNumber();
                int selectedOutletId = (FrontendMessage as IMessageWithStarsAndTextField).GetSelectedOutletId();
                // Sends the outlet chosen in the frontend, whereas Later sends lastOutletId.
                LpBackend.Instance.OnClickedSubmitButtonOnFeedbackMessagebox(fbText, rating, feedbackType, 
                    ccid, orderId, selectedOutletId);
                LpBackend.Instance.Frontend.ShowMainScreen();
                Engine.ScheduleSaveModelImmediately();
            });
            SetNegativeButton(I18N.LATER, () =>
            {
                Engine.Instance.Model.NeedToAskFeedbackAfterBonuscardValidation = false;
                Engine.ScheduleSaveModelImmediately();
                LpBackend.Instance.OnClickedLateButtonOnFeedbackMessage(0, ccid, feedbackType, 
                    text, orderId, lastOutletId);
            });
        }
        public override IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreateLeaveFeedbackMessage(this);
        }
    }
}
