/*
 * Models a queued dialog: a few fields kept when serialized (id, priority, header, text, expiry)
 * plus local button captions, callbacks and display checks. Show gates display on the shared
 * showing flag, on expiry and on the extra conditions, then marks the message and has the frontend
 * build and show it. A button handler runs its callback and, when dismissing, marks the message
 * shown and reports to the message center, which drops it and picks the next one. The static
 * factories build one- and two-button dialogs, with I18N captions for the OK and Cancel variants.
 */
namespace TorriDor
{
    #region using

    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using BackendLibrary;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.LogFolder;
    using BackendLibrary.Utils.i18n;

    #endregion

    [Serializable]
    [DataContract]
    public class Message
    {
        /// <summary>
        /// MessageCenter sorts higher values first, so with Force (4), Polite (3) and Default (0)
        /// queued, the Force message is tried first.
        /// </summary>
        public enum Priorities
        {
            Force = 4,
            Polite = 3,
            Points = 2,
            Default = 0
        }

        /// <summary>
        /// MessageCenter matches queue duplicates and entries in the server model by this value.
        /// </summary>
        [DataMemberAttribute]
        public long Id;

        [DataMemberAttribute]
        public Priorities Priority;

        [DataMemberAttribute]
        public string Header;

        [DataMemberAttribute]
        public string Text;

        /// <summary>
        /// Milliseconds compared against the server clock; 0 (InfinityExpirationTime) means the
        /// message never expires.
        /// </summary>
        [DataMemberAttribute]
        public long ExpirationTimestamp;

        /// <summary>
        /// Set by CreateAndShowFrontendMessage; the button handlers call Dismiss on it, so it must
        /// exist before a handler dismisses.
        /// </summary>
        [NonSerialized]
        public IMessage FrontendMessage;

        /// <summary>
        /// Set together with their captions by the SetXButton methods; a null action still lets its
        /// button dismiss the message.
        /// </summary>
        [NonSerialized]
        private Action PositiveAction;

        [NonSerialized]
        private Action NegativeAction;

        [NonSerialized]
        private Action NeutralAction;

        [NonSerialized]
        public string PositiveButtonText = null;

        [NonSerialized]
        public string NegativeButtonText = null;

        [NonSerialized]
        public string NeutralButtonText = null;

        public const long InfinityExpirationTime = 0;

        /// <summary>
        /// True from a successful Show until MessageWasShown clears it; while any queued message
        /// holds it, ShowNextMessage picks nothing new.
        /// </summary>
        [NonSerialized]
        public bool PreparedToBeShown;

        /// <summary>
        /// Each returns (can show, reason); Show stops at the first false.
        /// </summary>
        [NonSerialized]
        public Func<Tuple<bool, string>>[] ExtraConditionsToCheckIfMessageCanBeShown;

        /// <summary>
        /// Once true, the message is removed from the queue on the next ShowNextMessage or
        /// MessageWasShown pass.
        /// </summary>
        public bool WasShown { get; set; }

        internal Message(string text, string header = null, long id = -1, long expirationTimestamp = 0)
        {
            // An id of -1 asks for a generated one.
            Id = id == -1 ? GenerateId() : id;
            Text = text;
            Header = header;
            ExpirationTimestamp = expirationTimestamp;
            WasShown = false;
            PreparedToBeShown = false;
            RemoveFromQueueWhenConditionsFailed = false;
            Priority = Priorities.Default;
        }

        public void OnShown()
        {
            // Only raises the shared flag, so other messages' Show calls hold back until
            // MessageWasShown lowers it.
            Engine.Instance.MessageCenter.IsMessageShowing = true;
        }

        /// <summary>
        /// When true, a failed condition whose reason lacks ScreenCondition marks the message shown
        /// so it leaves the queue; a wrong-screen failure keeps it queued to retry later.
        /// </summary>
        public virtual bool RemoveFromQueueWhenConditionsFailed { get; }

        public void SetExtraConditionsToCheckIfMessageCanBeShown(params Func<Tuple<bool, string>>[] conditions)
        {
            ExtraConditionsToCheckIfMessageCanBeShown = conditions;
        }

        public bool Show()
        {
            // True here means the message is already being handled, not shown again; that is
            // enough to stop ShowNextMessage's loop.
            if (PreparedToBeShown)
                return true;//if it in queue, it is prepared 
            if (Engine.Instance.MessageCenter.IsMessageShowing)
            {
                LpLogger.LOG_W("Cannot show message: \"" + Text + "\" because other message is showing");
                return true;
            }

            // An expired message is marked shown so the next queue pass removes it, and false lets
            // the caller try another message.
            if (IsExpired())
            {
                LpLogger.LOG_W("Cannot show message: \"" + Text + "\" because it is expired");
                WasShown = true;
                return false;
            }

            // With that HintMessage flag set, hints skip the extra conditions entirely.
            if (!(this is HintMessage) || !HintMessage.OLOLO_HINTS_DEBUG_MODE_SHOW_ALWAYS)
            {
                if (ExtraConditionsToCheckIfMessageCanBeShown != null)
                    foreach (var condition in ExtraConditionsToCheckIfMessageCanBeShown)
                    {
                        var result = condition();
                        if (!result.Item1)
                        {
                            LpLogger.LOG_D("Cannot show message: \"" + Text + "\" because condition check failed: " + result.Item2);
                            // Reasons built by CreateScreenCondition start with ScreenCondition,
                            // so a wrong-screen failure never removes the message from the queue.
                            if (RemoveFromQueueWhenConditionsFailed && !result.Item2.Contains("ScreenCondition"))
                                WasShown = true;
                            return false;
                        }
                    }
            }

            LpLogger.LOG_D("Message is checked and will be shown now: " + Text);
            // Both flags go up before the frontend call; CreateAndShowFrontendMessage lowers them
            // again if nothing can be shown, yet Show still returns true.
            PreparedToBeShown = true;
            Engine.Instance.MessageCenter.IsMessageShowing = true;
            CreateAndShowFrontendMessage();
            return true;
        }

        public void PositiveButtonClicked(bool needToDismiss = true)
        {
            if (PositiveAction != null)
                PositiveAction();
            if (needToDismiss)
            {
                // Dismiss, marking and reporting happen only when needToDismiss is true; passing
                // false runs the callback and leaves the dialog open and queued.
                FrontendMessage.Dismiss();
                WasShown = true;
                Engine.Instance.MessageCenter.MessageWasShown(this);
            }
        }

        public void NegativeButtonClicked(bool needToDismiss = true)
        {
            if (NegativeAction != null)
                NegativeAction();
            if (needToDismiss)
            {
                FrontendMessage.Dismiss();
                WasShown = true;
                Engine.Instance.MessageCenter.MessageWasShown(this);
            }
        }

        public void NeutralButtonClicked(bool needToDismiss = true)
        {
            if (NeutralAction != null)
                NeutralAction();
            if (needToDismiss)
            {
                FrontendMessage.Dismiss();
                WasShown = true;
                Engine.Instance.MessageCenter.MessageWasShown(this);
            }
        }


        private long GenerateId()
        {
            // Example: 1,000,000 current milliseconds plus a hash code of 42 gives id 1,000,042.
            return LpDateTime.DateTimeTotalMillis(LpDateTime.Now) + GetHashCode();
        }

        public override string ToString()
        {
            return GetType() + ": " + Text + " | wasShown = " + WasShown;
        }

        public bool IsExpired()
        {
            // Example: an ExpirationTimestamp of 5000 with server time 6000 is expired; 0 never
            // expires.
            return ExpirationTimestamp != 0 && LpDateTime.DateTimeTotalMillis(LpDateTime.ServerUtcNow) > ExpirationTimestamp;
        }

        public void SetPositiveButton(string text, Action action)
        {
            PositiveButtonText = text;
            PositiveAction = action;
        }

        public void SetNegativeButton(string text, Action action)
        {
            NegativeButtonText = text;
            NegativeAction = action;
        }

        public void SetNeutralButton(string text, Action action)
        {
            NeutralButtonText = text;
            NeutralAction = action;
        }

        /// <summary>
        /// Gets a generated id and no expiry; a null action leaves the button only dismissing.
        /// </summary>
        public static Message CreateOneButtonMessage(string text, string buttonText, Action buttonAction = null)
        {
            var message = new Message(text, null, -1, 0);
            message.SetPositiveButton(buttonText, buttonAction);
            return message;
        }

        public static Message CreateOkMessage(string text, Action buttonAction = null)
        {
            return CreateOneButtonMessage(text, I18N.OK, buttonAction);
        }

        public static Message CreateTwoButtonsMessage(string text, string positiveButtonText, string negativeButtonText,
            Action positiveButtonAction = null, Action negativeButtonAction = null)
        {
            var message = new Message(text, null, -1, 0);
            message.SetPositiveButton(positiveButtonText, positiveButtonAction);
            message.SetNegativeButton(negativeButtonText, negativeButtonAction);
            return message;
        }

        public static Message CreateOkCancelMessage(string text,
            Action positiveButtonAction = null, Action negativeButtonAction = null)
        {
            return CreateTwoButtonsMessage(text, I18N.OK, I18N.CANCEL, positiveButtonAction, negativeButtonAction);
        }

        /// <summary>
        /// The captured types are compared with the frontend's current screen each time the
        /// condition runs, not when it is created.
        /// </summary>
        public static Func<Tuple<bool, string>> CreateScreenCondition(params ApplicationScreenType[] types)
        {
            return
                () =>
                {
                    var currentScreen = LpBackend.Instance.Frontend.GetCurrentScreenType();
                    if (!types.Contains(currentScreen))
                        return new Tuple<bool, string>(false, "ScreenCondition types: " + types + " for: " + currentScreen);
                    return new Tuple<bool, string>(true, null);
                };
        }

        /// <summary>
        /// Subclasses override this to build another frontend view; returning null, or a view not
        /// ready to show, makes CreateAndShowFrontendMessage undo the showing flags.
        /// </summary>
        public virtual IMessage InitFrontendMessage()
        {
            return LpBackend.Instance.Frontend.CreatePlainTextMessage(this);
        }

        private void CreateAndShowFrontendMessage()
        {
            FrontendMessage = InitFrontendMessage();
            if (FrontendMessage != null && FrontendMessage.ReadyToBeShown())
            {
                FrontendMessage?.Show();
            }
            else
            {
                PreparedToBeShown = false;
                Engine.Instance.MessageCenter.IsMessageShowing = false;
            }
        }
    }
}
