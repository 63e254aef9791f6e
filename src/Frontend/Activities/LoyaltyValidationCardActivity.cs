/*
 * An activity that shows a loyalty card validation screen. If the intent carries a sum-input
 * bundle, it opens LoyaltyCardSumInputFragment first. Otherwise it calls SetContent right away,
 * which picks the card from the validation type, fills in the title and sum, and renders the QR
 * code off the UI thread. An action bar switch asks the backend for either the QR or the digital
 * code; ShowQrCodeContainer and ShowDigitalCodeContainer flip the ViewSwitcher. The Done button
 * and Back both go through ExitFromValidationScreen, which finishes the activity directly only
 * when no card is set.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder.Cards.LoyaltyCards;
using BackendLibrary.Utils.i18n;
using BackendLibrary.Backend.Utils.QRCode;
using Frontend.Customviews;
using Frontend.Helpers;
using Frontend.Utils.Androidextensions;
using Fragment = Android.Support.V4.App.Fragment;

namespace Frontend.Activities
{
	[Activity(Theme = "@style/SyveTorTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class LoyaltyValidationCardActivity : BaseActivity, global::Utils.IFragmentDestroyListener
	{

		public const string SumInputDelegate = "SUM_INPUT_DELEGATE";
		public const string ValidationScreenTitleText = "VALIDATION_SCREEN_TITLE_TEXT";
		public const string ValidationScreenMainText = "VALIDATION_SCREEN_MAIN_TEXT";
		public const string ValidationScreenSummText = "VALIDATION_SCREEN_SUMM_TEXT";
		public const string ValidationType = "VALIDATION_TYPE";
		public const string QrCode = "VALIDATION_QR_CODE";
		private Card _card;
		private ImageView _qrCode;
		private View _autoModeSwitcherContainer;
		private bool _isInAutoMode;
		private TextView _autoModeSwitcher;
		private TextView _digitalCode;
		private TextView _digitalCodeText;
		private BottomButton _bottomButton;
		private TextView _cardTitle;
		private TextView _sumValue;
		private ViewSwitcher _viewSwitcher;
		private string _qrString;
		private bool _shownSumInputFragment;


		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			PreventScreenShots();

			SetContentView(Resource.Layout.validation_screen);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			_bottomButton = FindViewById<BottomButton>(Resource.Id.button);
			_bottomButton.SetActionButtonClick(ButtonAction);
			_bottomButton.ActionButtonInvalidate();
			// The button stays invisible until SetContent fades it in after the QR bitmap is
			// ready.
			_bottomButton.Visibility = ViewStates.Invisible;

			_digitalCode = FindViewById<TextView>(Resource.Id.digital_code);
			_digitalCodeText = FindViewById<TextView>(Resource.Id.digital_code_text);

			_cardTitle = FindViewById<TextView>(Resource.Id.card_title);
			_cardTitle.Text = "";

			_sumValue = FindViewById<TextView>(Resource.Id.sum_value);
			_sumValue.Text = "";

			_viewSwitcher = FindViewById<ViewSwitcher>(Resource.Id.view_switcher);
			_viewSwitcher.SetFadeAnimations();
			SetupAutoMode();
			// The switch text is a glyph in the icon font set up in SetupAutoMode;
			// ShowQrCodeContainer sets this same symbol, and ShowDigitalCodeContainer sets "Z".
			_autoModeSwitcher.Text = "u";

			_qrCode = FindViewById<ImageView>(Resource.Id.barcode_container);

			// The default of -1 matches no case in SetContent, so _card stays unset.
			var type = Intent.GetIntExtra(ValidationType, -1);
			_qrString = Intent.GetStringExtra(QrCode);
			var summ= Intent.GetStringExtra(ValidationScreenSummText);
			var mainText = Intent.GetStringExtra(ValidationScreenMainText);
			var title = Intent.GetStringExtra(ValidationScreenTitleText);
			var delegateBundle = Intent.GetBundleExtra(SumInputDelegate);


			// With a delegate bundle, SetContent is not called here, so _card stays null until
			// SetContent is called later.
			if (delegateBundle != null)
			{
				ShowSumInputFragment(delegateBundle, title);
			}
			else
			{
				SetContent(type, _qrString, mainText, title);
			}
		}


		/// <summary>
		/// Closes any open sum input fragment first, so the screen switches from sum input to
		/// validation. Types 1, 2 and 4 select the bonus, discount and pay-with-points cards; any
		/// other value leaves _card unchanged. From OnCreate, sumValue receives the main text
		/// extra.
		/// </summary>
		public async void SetContent(int validationType, string qrString, string sumValue, string title)
		{
			CloseSumInputFragment();
			_qrString = qrString;
			switch (validationType)
			{
				case 2:
					_card = LpBackend.Instance.DiscountCard;
					break;

				case 1:
					_card = LpBackend.Instance.BonusCard;
					break;

				case 4:
					_card = LpBackend.Instance.PayWithPointsCard;
					break;
			}

			SupportActionBar.Title = title;
			// The title line repeats the sum only for discount cards.
			if (_card is DiscountCard && !string.IsNullOrEmpty(sumValue))
			{
				_cardTitle.Visibility = ViewStates.Visible;
				_cardTitle.Text = sumValue;
			}
			else
			{
				_cardTitle.Visibility = ViewStates.Gone;
			}
			if (!string.IsNullOrEmpty(sumValue))
			{
				_sumValue.Visibility = ViewStates.Visible;
				_sumValue.Text = sumValue;
			}
			else
			{
				_sumValue.Visibility = ViewStates.Gone;
			}
			// The QR bits are generated and converted on the thread pool. The button fades in and
			// the image loads only after that work finishes.
			var buffer = await Task.Run(() => FastBitmapCache.ConvertBitMatrixToByteArray(QRCodeGenerator.GenerateQrCodeBits(qrString, 2)));
			_bottomButton.StartFadeIn();
			LoadImage(_qrCode, buffer, Consts.ImageTypesToLoad.QRcode);
		}


		private void CloseSumInputFragment()
		{
			if (SupportFragmentManager.Fragments != null)
			{
				foreach (var fragment in SupportFragmentManager.Fragments)
				{
					if (fragment is LoyaltyCardSumInputFragment)
					{
						// Removes every LoyaltyCardSumInputFragment currently attached, not just
						// the most recent one.
						SupportFragmentManager.BeginTransaction().Remove(fragment).Commit();
					}
				}
			}
			_shownSumInputFragment = false;
		}

		private void SetupAutoMode()
		{
			_isInAutoMode = false;
			_autoModeSwitcherContainer = LayoutInflater.From(this).Inflate(Resource.Layout.custom_actionbar_button_show_digital_qrcode, null, false);
			_autoModeSwitcher = _autoModeSwitcherContainer.FindViewById<TextView>(Resource.Id.switch_button);
			_autoModeSwitcher.SetIconFontSymbol("icon_fonts.ttf");
			var color = new Color(Android.Support.V4.Content.ContextCompat.GetColor(this, Resource.Color.main_text_color));
			_autoModeSwitcher.SetTextColor(color);
			// Calls the backend for the opposite mode, then flips the flag. In non-auto mode it
			// sends the current QR string and the card cast to LoyaltyCard, which is null if the
			// card is not one.
			_autoModeSwitcher.Click += (sender, args) =>
			{
				if (_isInAutoMode)
					LpBackend.Instance.OnClickedShowQrCodeButtonOnLoyaltyCardScreen();
				else
					LpBackend.Instance.OnClickedShowDigitalCodeButtonOnLoyaltyCardScreen(_qrString, _card as LoyaltyCard);

				_isInAutoMode = !_isInAutoMode;
			};

		}

		public void ShowSumInputFragment(Bundle sumInputData, string title)
		{
			SupportActionBar.Title = title;
			var sumInputFragment = LoyaltyCardSumInputFragment.NewInstance(sumInputData);
			_shownSumInputFragment = true;
			sumInputFragment.ShowFragment();
		}

		/// <summary>
		/// The card type is checked before the sum-input flag. So the SumInputScreen type is
		/// reported only while no bonus, discount or pay-with-points card is set.
		/// </summary>
		public override ApplicationScreenType ScreenType
		{
			get
			{
				if (_card is BonusCard)
					return ApplicationScreenType.BonusCardValidationScreen;
				if (_card is DiscountCard)
					return ApplicationScreenType.DiscountCardValidationScreen;
				if (_card is PayWithPointsCard)
					return ApplicationScreenType.PayWithPointsCardScreen;
				if (_shownSumInputFragment)
					return ApplicationScreenType.SumInputScreen;
				return ApplicationScreenType.Default;
			}
		}


		public void ShowQrCodeContainer()
		{
			_autoModeSwitcher.Text = "u";
			// ShowNext runs only when the barcode view is next, so calling this twice does not
			// toggle back to the digital view.
			if (_viewSwitcher.NextView.Id == Resource.Id.barcode_container)
			{
				_viewSwitcher.ShowNext();
			}
		}

		public void ShowDigitalCodeContainer(string code)
		{
			_autoModeSwitcher.Text = "Z";
			_digitalCode.Text = code;
			_digitalCodeText.Text = LpBackend.Instance.TextToShowWithDigitalCode;
			// Same guard as ShowQrCodeContainer: the switcher advances only when the digital
			// container is the next view.
			if (_viewSwitcher.NextView.Id == Resource.Id.digital_container)
			{
				_viewSwitcher.ShowNext();
			}
		}


		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			var b = base.OnCreateOptionsMenu(menu);
			// The switch is attached to the settings item only for bonus cards when the backend
			// allows it; otherwise the item keeps whatever state the base menu gives it.
			if (LpBackend.Instance.NeedToShowDigitalQrCodeButtonOnLoyaltyCardScreen() && _card is BonusCard)
			{
				menu.FindItem(Resource.Id.action_settings).SetActionView(_autoModeSwitcherContainer);
				menu.FindItem(Resource.Id.action_settings).SetVisible(true);
			}
			return b;
		}

		private void ButtonAction(object sender, EventArgs eventArgs)
		{
			ExitFromValidationScreen();
		}

		protected override void OnResume()
		{
			base.OnResume();
			LpBackend.Instance.OnNavigatedToLoyaltyCardValidationScreen(_card);
		}

		private void ExitFromValidationScreen()
		{
			// With no card, for example while only the sum input was shown, there is no backend
			// Done handler to call, so the activity just finishes. For cards, closing is left to
			// the backend.
			if (_card == null)
			{
				Finish();
				return;
			}
			if (_card is BonusCard)
			{
				LpBackend.Instance.OnClickedDoneButtonOnBonusCardValidationScreen();
			}
			else if (_card is DiscountCard)
			{
				LpBackend.Instance.OnClickedDoneButtonOnDiscountCardValidationScreen();
			}
			else if (_card is PayWithPointsCard)
			{
				LpBackend.Instance.OnClickedDoneButtonOnPayWithPointsCardValidationScreen();
			}
		}

		public override void OnBackPressed()
		{
			// Back does the same as the Done button instead of the default finish.
			ExitFromValidationScreen();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// Reports the card to the backend on destroy, even when it is null.
			LpBackend.Instance.OnValidationScreenClosed(_card);
		}

		/// <summary>
		/// This is the IFragmentDestroyListener callback; it closes the whole activity.
		/// </summary>
		public void FramgentFinishedByUser()
		{
			Finish();
		}
	}
}
