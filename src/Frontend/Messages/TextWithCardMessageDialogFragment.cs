/*
 * A message dialog that shows a card preview above the message text. The message must be a
 * TextWithCardMessage, and its CardId is looked up through LpBackend. If no card is found, the
 * dialog keeps only the header and buttons from the base class. The card cell and text are
 * inflated with a DialogStyle-themed inflater and stacked in a padded vertical LinearLayout.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Utils;
using TorriDor;
using Bitmap = Android.Graphics.Bitmap;
using Android.Support.V7.App;
using Android.Util;
using Android.Support.V7.View;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Message = TorriDor.Message;
using ContextThemeWrapper = Android.Support.V7.View.ContextThemeWrapper;

namespace Frontend.Messages
{
	//https://developer.android.com/guide/topics/ui/dialogs.html
	public class TextWithCardMessageDialogFragment : MessageDialogFragment
	{
	    public static TextWithCardMessageDialogFragment NewInstance(long messageId)
	    {
	        TextWithCardMessageDialogFragment fragment = new TextWithCardMessageDialogFragment();
	        Bundle args = new Bundle();
	        args.PutLong(MessageId, messageId);
	        fragment.Arguments = args;
	        return fragment;
	    }

        public override void PopulateDialogContentWithMessage(AlertDialog.Builder builder, Message message)
	    {
	        // The as-cast yields null for any other message type, so the CardId access then throws
	        // NullReferenceException.
	        Card card = LpBackend.Instance.GetCard((message as TextWithCardMessage).CardId);
	        if (card == null)
	        {
	            return;
	        }

            LinearLayout linear = new LinearLayout(Activity);
	        linear.Orientation = Android.Widget.Orientation.Vertical;
	        // 16dp in pixels serves both as the padding on every side and as the gap below the
	        // card; at density 3.0 it is 48 pixels.
	        int px = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, 16, this.Resources.DisplayMetrics);
	        linear.SetPadding(px, px, px, px);

            LayoutInflater inflater = Activity.LayoutInflater;
            var contextThemeWrapper = new ContextThemeWrapper(Activity, Resource.Style.DialogStyle);
            LayoutInflater localInflater = inflater.CloneInContext((Context)contextThemeWrapper);

            // Passing linear as the parent without attaching gives the cell LinearLayout margin
            // parameters, which the next line's cast relies on.
            View cardCell = localInflater.Inflate(Resource.Layout.gift_card_cell, linear, false);
            (cardCell.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 0, 0, px);
            ImageView icon = cardCell.FindViewById<ImageView>(Resource.Id.giftCardCellImage);

	        View contentView = localInflater.Inflate(Resource.Layout.message_dialog_textview, linear, false);
	        var messageTextView = contentView.FindViewById<TextView>(Resource.Id.messageDialogText);
	        messageTextView.Text = message.Text;

	        linear.AddView(cardCell);

            // The preview is decoded only once its bytes are loaded; otherwise the image view
            // keeps whatever the layout sets.
            if (card.PreviewImage.IsLoaded())
            {
                icon.SetImageBitmap(Android.Graphics.BitmapFactory.DecodeByteArray(card.PreviewImage.Image, 0, card.PreviewImage.Image.Length));
            }
            
            // Added after the card cell, so the text appears below the card.
            linear.AddView(contentView);

	        builder.SetView(linear);
	    }
	}
}
