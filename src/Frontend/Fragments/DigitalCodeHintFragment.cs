/*
 * Full-screen translucent hint for the DigitalQrCodeButtonHint message, shown through the message
 * interface and closed by a tap. Only the message id travels in the arguments. OnCreateView looks
 * the message up in the backend, shows the hint header if one exists and starts a blinking "press
 * to continue" line. Dismissing the dialog by any route reports a positive button click back to
 * the message.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Messages;
using Frontend.Utils.Androidextensions;
using Utils;
using IMessage = TorriDor.IMessage;

namespace Frontend.Fragments
{
	public class DigitalCodeHintFragment : SafeDialogFragment, IMessage
	{
		private const string MessageId = "Message_ID";
		private TorriDor.DigitalQrCodeButtonHint _message;

		public static DigitalCodeHintFragment NewInstance(TorriDor.HintMessage message)
		{
			var fragment = new DigitalCodeHintFragment();
			Bundle args = new Bundle();
			// Only the id is stored so the fragment can be rebuilt from its arguments; the message
			// object is fetched again in OnCreateView.
			args.PutLong(MessageId, message.Id);
			fragment.Arguments = args;
			return fragment;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			SetStyle(DialogFragment.StyleNoTitle, Android.Resource.Style.ThemeTranslucentNoTitleBar);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var root = (ViewGroup) inflater.Inflate(Resource.Layout.FullscreenHintDialogLayout, null);
			var currentMessageId = Arguments.GetLong(MessageId);
			_message = LpBackend.Instance.GetMessageById(currentMessageId) as TorriDor.DigitalQrCodeButtonHint;
			var hint = Hint.GetHintByType(HintType.DigitalQrCodeButtonHint);

			var header = root.FindViewById<TextView>(Resource.Id.text_top);
			var toolbar = root.FindViewById<View>(Resource.Id.toolbar);
			// The toolbar spacer is sized to the activity's action bar height.
			toolbar.LayoutParameters.Height = Activity.GetActionBarHeightPx();

			// The header is hidden when there is no hint of this type or it has no header text.
			if (hint != null && hint.Header != null)
			{
				header.Visibility = ViewStates.Visible;
				header.Text = hint.Header;
			}
			else
				header.Visibility = ViewStates.Gone;

			TextView bottomHint = root.FindViewById<TextView>(Resource.Id.text_bottom);
			bottomHint.Text = I18N.PRESS_TO_CONTINUE;
			Animation animationHint = AnimationUtils.LoadAnimation(Context, Resource.Animation.blinking_animation);
			bottomHint.ClearAnimation();
			bottomHint.StartAnimation(animationHint);

			root.FindViewById(Resource.Id.hint_item_center).Click += OnClickOnFreeSpace;
			root.FindViewById(Resource.Id.hint_view).Click += OnClickOnFreeSpace;

			return root;
		}

		private void OnClickOnFreeSpace(object sender, EventArgs eventArgs)
		{
			Dismiss();
		}

		public void Show()
		{
			ShowFragment();
		}

		public bool ReadyToBeShown()
		{
			return IsReadyToBeShown();
		}

		/// <summary>
		/// Runs on every dismissal, including from the tap handler above, so closing the hint
		/// always counts as a positive click on the message.
		/// </summary>
		public override void OnDismiss(IDialogInterface dialog)
		{
			base.OnDismiss(dialog);
			_message.PositiveButtonClicked(true);
		}
	}
}
