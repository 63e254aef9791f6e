/*
 * A message dialog whose body is just the message text, set as the AlertDialog's plain message
 * between the title and the buttons provided by the base class.
 */
using Android.OS;
using TorriDor;
using Android.Support.V7.App;
using Frontend.Messages;
using Message = TorriDor.Message;

namespace Frontend.Messages
{
	public class PlainTextMessageDialogFragment : MessageDialogFragment
	{
	    public static PlainTextMessageDialogFragment NewInstance(long messageId)
	    {
	        PlainTextMessageDialogFragment fragment = new PlainTextMessageDialogFragment();
	        Bundle args = new Bundle();
	        args.PutLong(MessageId, messageId);
	        fragment.Arguments = args;
	        return fragment;
	    }

        public override void PopulateDialogContentWithMessage(AlertDialog.Builder builder, Message message)
	    {
	        builder.SetMessage(message.Text);
	    }
	}
}
