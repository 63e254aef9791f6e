/*
 * A keyboard-driven dialog fragment that collects a sum for one loyalty card. OnCreate resolves
 * the card and the instruction text from the fragment arguments. OnCreateView fills in the
 * instruction text and, on big screens, stretches the info area so it fills the space above the
 * keyboard. Typed text is mirrored into InputView, and the confirm button passes the raw input and
 * the card to the backend.
 */
using System;

using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Activities.Viewhelpers;
using Frontend.Utils.Androidextensions;
using Fragment = Android.Support.V4.App.Fragment;

namespace Frontend.Activities
{
	public class LoyaltyCardSumInputFragment : LpKeyboardFragment
	{

		public const string SumInputInsctructionText = "SUM_INPUT_ACTIVITY_TEXT";
		public const string SumInputActivityCardId = "CARD_ID";
		private Card _loyaltyCard;
		private string _instuctionText;

		public static LoyaltyCardSumInputFragment NewInstance(Bundle buundle)
		{
			return new LoyaltyCardSumInputFragment
			{
				Arguments = buundle
			};
		}


		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// When the bundle has no card id, -1 is passed to GetCard.
			_loyaltyCard = LpBackend.Instance.GetCard(Arguments.GetInt(SumInputActivityCardId, -1));
			var maybeText = Arguments.Get(SumInputInsctructionText) as Java.Lang.String;
			// If the key is absent or holds something other than a Java string, the instruction
			// text falls back to an empty string.
			_instuctionText = (string)(maybeText ?? new Java.Lang.String(""));
			SetStyle(DialogFragment.StyleNoTitle, Resource.Style.loyaltyinputstyle);
		}

		public override void OnActivityCreated(Bundle savedInstanceState)
		{
			base.OnActivityCreated(savedInstanceState);
			Dialog.Window.Attributes.WindowAnimations = Resource.Style.dialog_animation_slow;
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var v = base.OnCreateView(inflater, container, savedInstanceState);
			var background = v.FindViewById(Resource.Id.background);
			// Touches on the background are re-dispatched to the host activity and marked handled,
			// so they act on the screen behind the dialog.
			background.Touch += (sender, args) =>
			{
				Activity.DispatchTouchEvent(args.Event);
				args.Handled = true;
			};
			var instructionText = v.FindViewById<TextView>(Resource.Id.instruction_text);
			instructionText.Text = _instuctionText;
			if (Resources.GetBoolean(Resource.Boolean.is_big_screen))
			{
				var root = v.FindViewById(Resource.Id.root);
				var width = Activity.GetScreenWidthPx();
				var height = Activity.GetScreenHeightPx();
				var statusBarHeight = Activity.GetStatusBarSize();
				var infoHeightMeausure = root.GetMeasureViewHeight(width);
				// The top half is taken as width / 2.05; for example, a width of 1080 gives about
				// 526.8 px.
				float tophalf = width / 2.05f;
				int keyboardHeight = background.LayoutParameters.Height;
				// Example: height 1920, top half 526.8, keyboard 600 and status bar 60 give 733.2;
				// if the measured root height is 500, root is set to 733. The root is only ever
				// made taller here, never shorter.
				float infoHeightNeed = height - tophalf - keyboardHeight - statusBarHeight;
				if (infoHeightNeed > infoHeightMeausure)
				{
					root.LayoutParameters.Height = (int)infoHeightNeed;
				}
				LpLogger.LOG_I(string.Format("infoHeightNeed: {0} infoHeightMeausure: {1}", infoHeightNeed, infoHeightMeausure));
			}

			return v;
		}


		protected override int GetLayoutRes()
		{
			return Resource.Layout.fragment_input_sum_activity;
		}

		protected override void TextChanged(string text, string symbol, bool delete)
		{
			InputView.Text = text;
		}

		protected override void OnClickInputButton(string inputText)
		{
			LpBackend.Instance.OnClickedNextButtonOnSumInputScreen(inputText, _loyaltyCard);
		}

		public override void OnResume()
		{
			base.OnResume();
			// Only bonus cards report that the sum input screen was opened.
			if (_loyaltyCard is BonusCard)
			{
				LpBackend.Instance.OnBonusCardSumInputScreenOpened();
			}
		}
	}
}
