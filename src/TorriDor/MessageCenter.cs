/*
 * Holds the message queue and the single shared flag that lets only one message be on screen at a
 * time. Add and AddMessages put messages in the list; ShowNextMessage drops shown ones, orders by
 * priority and tries each until a Show call returns true. MessageWasShown lowers the flag, removes
 * the finished message and, for a server message, its model entry (then saving the model), before
 * showing the next. Queue access is guarded by locking the list itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor
{
    public class MessageCenter
    {
        public List<Message> Messages;

        public bool WasPoliteMessageShown;
        public bool WasNoInternetMessageShown;
        public bool WasBeelineNotFirstLaunchMessageShown;
        public bool WasCheckConnectionSettingsMessageShown;
        public bool WasServiceUnavaliableNotFirstLaunchMessageShown;

        /// <summary>
        /// Raised by Message.Show and OnShown, lowered by MessageWasShown; while true, each Show
        /// call returns true without displaying anything.
        /// </summary>
        public bool IsMessageShowing;

        public MessageCenter()
        {
            Messages = new List<Message>();
            IsMessageShowing = false;
            WasPoliteMessageShown = false;
            WasNoInternetMessageShown = false;
            WasBeelineNotFirstLaunchMessageShown = false;
            WasCheckConnectionSettingsMessageShown = false;
            WasServiceUnavaliableNotFirstLaunchMessageShown = false;
        }

        public void Add(Message message, bool instantShowing = true)
        {
            lock (Messages)
            {
                // Null and an instance already in the queue are ignored.
                if (message == null || Messages.Contains(message))
                {
                    return;
                }

                if (message is HintMessage && (message as HintMessage).Hint == null)
                    return;

                // Local messages go to the front and server messages to the back; ShowNextMessage
                // re-sorts by priority before picking.
                if (!(message is ServerMessage))
                    Messages.Insert(0, message);
                else
                    Messages.Add(message);


                LpLogger.LOG_D("Added new Message: " + message.Text);

                // A failed immediate Show lowers the flag and falls back to picking from the whole
                // queue.
                if (instantShowing && !message.Show())
                {
                    IsMessageShowing = false;
                    ShowNextMessage();
                }
            }
        }

        public void AddMessages(List<ServerMessage> messages)
        {
            foreach (var message in messages)
            {
                // Queued without showing, so the single ShowNextMessage afterwards chooses among
                // the whole batch by priority.
                Add(message, false);
            }

            ShowNextMessage();
        }

        public void ShowNextMessage()
        {
            lock (Messages)
            {
                if (Messages.Count <= 0)
                {
                    return;
                }
                Messages.RemoveAll(obj => obj.WasShown);
                // A message still waiting for its dismissal blocks any new pick.
                if (Messages.Any(arg => arg.PreparedToBeShown))
                    return;
                // Higher Priority values come first.
                Messages.Sort((x, y) => { return (x.Priority > y.Priority) ? -1 : 1; });
                foreach (var message in Messages)
                {
                    // Stops at the first true, which includes a message held back by
                    // IsMessageShowing; a false, e.g. expired or failing a condition, moves on to
                    // the next.
                    if (message.Show())
                        return;
                }
                return;
            }
        }

        public void MessageWasShown(Message message)
        {
            lock (Messages)
            {
                IsMessageShowing = false;
                message.PreparedToBeShown = false;
                Messages.RemoveAll(obj => obj.Id == message.Id || obj.WasShown); //remove if other instance of message was removed
            }
            if (message is ServerMessage) // after lock (Messages): a sync takes Model.Lock first, then Messages
            {
                lock (Model.Lock)
                {
                    var serverMessage = Engine.Instance.Model.Messages.FirstOrDefault(_serverMessage => _serverMessage.Id == message.Id);
                    // If the model no longer has this message, the method returns here, skipping
                    // both the save and the next-message call.
                    if (serverMessage == null) return;
                    Engine.Instance.Model.Messages.Remove(serverMessage);
                }
                Engine.ScheduleSaveModelImmediately();
            }
            ShowNextMessage();
        }

        public Message GetMessageById(long id)
        {
            lock (Messages)
            {
                return Messages.FirstOrDefault(message => message.Id == id);
            }
        }
    }
}
