/*
 * A message dialog that shows the message text above an entry field and returns what the user
 * typed. PopulateDialogContentWithMessage inflates both pieces with a DialogStyle-themed inflater
 * and chooses the keyboard from the message's KeyboardType. It then stacks them in a padded
 * vertical LinearLayout that becomes the dialog view. OnViewCreated asks for the soft keyboard to
 * open with the dialog.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.App;
using BackendLibrary;
using TorriDor;
using Android.Graphics;
using BackendLibrary.LogFolder;
using Android.Text;
using Android.Support.V7.View;
using BackendLibrary.Utils;
using Android.Util;
using Java.Lang;
using Android.Content;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Message = TorriDor.Message;
using ContextThemeWrapper = Android.Support.V7.View.ContextThemeWrapper;

namespace Frontend.Messages
{
	public class MessageWithTextFieldDialogFragment : MessageDialogFragment, IMessageWithTextField
	{
	    private EditText _userInput;

	    public static MessageWithTextFieldDialogFragment NewInstance(long messageId)
	    {
	        MessageWithTextFieldDialogFragment fragment = new MessageWithTextFieldDialogFragment();
	        Bundle args = new Bundle();
	        args.PutLong(MessageId, messageId);
	        fragment.Arguments = args;
	        return fragment;
	    }

        public override void PopulateDialogContentWithMessage(AlertDialog.Builder builder, Message message)
	    {
	        LayoutInflater inflater = Activity.LayoutInflater;
	        // Cloning the activity inflater into a themed wrapper makes the inflated views use
	        // DialogStyle instead of the activity theme.
	        var contextThemeWrapper = new ContextThemeWrapper(Activity, Resource.Style.DialogStyle);
	        LayoutInflater localInflater = inflater.CloneInContext((Context)contextThemeWrapper);

	        View contentView = localInflater.Inflate(Resource.Layout.message_dialog_textview, null);
	        var messageTextView = contentView.FindViewById<TextView>(Resource.Id.messageDialogText);
	        messageTextView.Text = message.Text;

	        View editTextContentView = localInflater.Inflate(Resource.Layout.message_dialog_edit_text, null);
	        _userInput = editTextContentView.FindViewById<EditText>(Resource.Id.messageDialogEditText);
	        // Only a TextInputMessage carries a keyboard type. For other messages, or for other
	        // keyboard values, the input type stays as the layout defines it.
	        var textInputMessage = message as TextInputMessage;
	        if (textInputMessage != null)
	        {
	            switch (textInputMessage.KeyboardType)
	            {
	                case TorriDor.TextInputMessage.KeyboardTypes.Digits:
	                    _userInput.InputType = InputTypes.ClassNumber;
	                    break;
	                case TorriDor.TextInputMessage.KeyboardTypes.Email:
	                    // The email variation is combined with ClassText because an input
	                    // variation has no effect without its class.
	                    _userInput.InputType = InputTypes.TextVariationEmailAddress | InputTypes.ClassText;
	                    break;
	            }
	        }

            LinearLayout linear = new LinearLayout(Activity);
            // Converts 16dp and 24dp to pixels for the current screen. At density 2.0 these become
            // 32 and 48 pixels, used for the side and top padding.
            int px = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 16, this.Resources.DisplayMetrics);
            int topPx = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 24, this.Resources.DisplayMetrics);
	        linear.SetPadding(px, topPx, px, 0);
	        linear.Orientation = Orientation.Vertical;
	        linear.AddView(contentView);
	        linear.AddView(editTextContentView);

            builder.SetView(linear);
	    }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // StateVisible opens the keyboard as the dialog appears. AdjustPan shifts the window
            // so the focused field stays visible instead of resizing the window.
            Dialog.Window.SetSoftInputMode(SoftInput.StateVisible | SoftInput.AdjustPan);
            base.OnViewCreated(view, savedInstanceState);
        }

        public string GetTextFieldAnswer()
	    {
	        // Reads the field created in PopulateDialogContentWithMessage, so that method must
	        // have run first.
	        return _userInput.Text;
	    }
	}
}
