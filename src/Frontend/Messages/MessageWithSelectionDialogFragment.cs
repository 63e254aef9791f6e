/*
 * A message dialog that lets the user pick one item from a PlainSelectorMessage's objects and
 * returns the picked item's title as the answer. The positive button stays disabled until an item
 * is tapped. OnStart disables it after the dialog is shown, and each tap stores the choice and
 * updates the button.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TorriDor;
using Android.Support.V7.App;
using Java.Lang;
using Object = Java.Lang.Object;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Message = TorriDor.Message;

namespace Frontend.Messages
{
	public class MessageWithSelectionDialogFragment : MessageDialogFragment, IMessageSelectAnswer
	{
	    private string _selectedItemName;

	    public static MessageWithSelectionDialogFragment NewInstance(long messageId)
	    {
	        var fragment = new MessageWithSelectionDialogFragment();
	        Bundle args = new Bundle();
	        args.PutLong(MessageId, messageId);
	        fragment.Arguments = args;
	        return fragment;
	    }

        public override void PopulateDialogContentWithMessage(AlertDialog.Builder builder, Message message)
        {
            // Throws InvalidCastException unless the message is a PlainSelectorMessage.
            var messageWithSelection = (PlainSelectorMessage) message;
            // The text becomes a custom title only when there is no header, because the base class
            // already used a non-empty header as the title.
            if (!string.IsNullOrEmpty(messageWithSelection.Text) && string.IsNullOrEmpty(messageWithSelection.Header))
            {
                View contentView = LayoutInflater.From(Context).Inflate(Resource.Layout.dialog_message, null);
                TextView textView = contentView.FindViewById<TextView>(Resource.Id.MessageText);
                textView.Text = messageWithSelection.Text;
                builder.SetCustomTitle(contentView);
            }

            var displayValuesList = new List<string>();
            foreach (var i in messageWithSelection.Objects)
            {
                displayValuesList.Add(i.GetTitle());
            }

            string[] displayValues = displayValuesList.ToArray();

            // SelectedId is the initially checked index. It only pre-marks a row:
            // _selectedItemName stays null until a tap, so the positive button remains off even
            // with a preselection.
            builder.SetSingleChoiceItems(displayValues, messageWithSelection.SelectedId, (sender, e) =>
            {
                // Stores the title, not the index: tapping index 1 of titles a, b, c records b.
                _selectedItemName = displayValues[e.Which];
                this.SetStatePossitiveButton(Dialog);
            });
        }

        public override void OnStart()
        {
            base.OnStart();
            // By this point base.OnStart has shown the dialog, so GetButton can return the
            // positive button.
            this.SetStatePossitiveButton(Dialog);
        }

        private void SetStatePossitiveButton(Dialog dialog)
        {
            Button button = (dialog as AlertDialog).GetButton((int)DialogButtonType.Positive);
            if (button != null)
            {
                button.Enabled = _selectedItemName != null;
            }
        }

        public string GetSelectorAnswer()
        {
            return _selectedItemName;
        }
	}
}
