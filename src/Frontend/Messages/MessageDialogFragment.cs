/*
 * Base dialog for backend messages. NewInstance stores only the message id in the fragment
 * arguments. PopulateDialogContent later looks the message up through LpBackend and maps its
 * header and up to three button captions onto the AlertDialog builder. Subclasses add their body
 * through PopulateDialogContentWithMessage, which runs after the title and buttons are set. When
 * the dialog is shown, button clicks are reported back to the message object.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Android.Support.V7.App;
using Java.Lang;
using TorriDor;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.SocialNetworks;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Vkontakte;
using Frontend.Customviews;
using Frontend.Messages;
using Frontend.Utils;
using BackendLibrary.LogFolder;
using Android.Support.V7.View;
using BackendLibrary.Utils.i18n;
using Frontend.Utils.Androidextensions;
using Utils;
using AlertDialog = Android.Support.V7.App.AlertDialog;
using Message = TorriDor.Message;

namespace Frontend.Messages
{
	//https://developer.android.com/guide/topics/ui/dialogs.html
	public class MessageDialogFragment : BaseDialogFragment, IMessage
	{
	    public const string MessageId = "MESSAGE_ID";

	    private Message _message;

	    /// <summary>
	    /// Passing the id through Arguments rather than a field lets the framework restore it if
	    /// the fragment is recreated.
	    /// </summary>
	    public static MessageDialogFragment NewInstance(long messageId)
	    {
	        MessageDialogFragment fragment = new MessageDialogFragment();
	        Bundle args = new Bundle();
	        args.PutLong(MessageId, messageId);
	        fragment.Arguments = args;
	        return fragment;
	    }

        public override void PopulateDialogContent(AlertDialog.Builder builder)
	    {
	        if (Arguments != null)
	        {
                _message = LpBackend.Instance.GetMessageById(Arguments.GetLong(MessageId));
            }

            // An unknown id or missing arguments leaves the builder untouched, so the dialog has
            // no title, buttons or body.
            if (_message == null)
	        {
	            return;
	        }

	        if (!string.IsNullOrEmpty(_message.Header))
	        {
	            builder.SetTitle(_message.Header);
	        }

	        // Each button appears only when its caption is non-empty. Buttons are added without
	        // listeners here, and click reporting is wired in Dialog_ShowEvent.
	        if (!string.IsNullOrEmpty(_message.PositiveButtonText))
	        {
	            builder.SetPositiveButton(_message.PositiveButtonText, (IDialogInterfaceOnClickListener)null);
	        }

	        if (!string.IsNullOrEmpty(_message.NeutralButtonText))
	        {
	            builder.SetNeutralButton(_message.NeutralButtonText, (IDialogInterfaceOnClickListener)null);
	        }

	        if (!string.IsNullOrEmpty(_message.NegativeButtonText))
	        {
	            builder.SetNegativeButton(_message.NegativeButtonText, (IDialogInterfaceOnClickListener)null);
	        }

	        // Called last, so a subclass can rely on the title and buttons already being on the
	        // builder.
	        this.PopulateDialogContentWithMessage(builder, _message);
	    }

	    /// <summary>
	    /// An empty hook for subclasses to add the message body; on its own, the base dialog shows
	    /// only the header and buttons.
	    /// </summary>
	    public virtual void PopulateDialogContentWithMessage(AlertDialog.Builder builder, Message message)
	    {
	    }

	    /// <summary>
	    /// ReadyToBeShown and Show fulfil IMessage by delegating to extension helpers.
	    /// </summary>
	    public bool ReadyToBeShown()
	    {
	        return this.IsReadyToBeShown();
	    }

	    public void Show()
	    {
	        this.ShowFragment();
	    }

	    protected override void Dialog_ShowEvent(object sender, EventArgs e)
	    {
	        // AlertDialog buttons can only be fetched once the dialog exists, which is why this
	        // wiring happens in the show event. A non-AlertDialog gives null here and gets no
	        // handlers.
	        AlertDialog dialog = Dialog as AlertDialog;

	        if (dialog != null)
	        {
	            dialog.GetButton((int)DialogButtonType.Positive).Click += (o, args) =>
	            {
	                _message.PositiveButtonClicked(true);
	            };

	            dialog.GetButton((int)DialogButtonType.Neutral).Click += (o, args) =>
	            {
	                _message.NeutralButtonClicked(true);
	            };

	            dialog.GetButton((int)DialogButtonType.Negative).Click += (o, args) =>
	            {
	                _message.NegativeButtonClicked(true);
	            };
	        }
	    }
	}
}
