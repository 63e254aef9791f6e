/*
 * Two Android screens for the invite-a-friend and like-a-Facebook-page cards, each found by the
 * "CARD_ID" intent extra through LpBackend. The promo code screen shows the user's code and a QR
 * code for the card's link, builds a row of share buttons from the card's network list, and pulses
 * one random button at a time in an endless loop. Its QR button swaps the layout to the QR view,
 * and Back swaps it back before the activity may close. The like screen sets up a Facebook
 * LikeView for the card's group page. Its OnActivityResult records the outcome in two flags, and
 * OnResumeFragments acts on those flags and clears them.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.Utils.QRCode;
using BackendLibrary.LogFolder;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.Utils.i18n;

using Frontend.Helpers;
using static Frontend.Helpers.Consts;

using Java.Lang;

using Xamarin.Facebook;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;

using Object = Java.Lang.Object;

namespace Frontend.Activities
{
	[Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleInstance,
		ScreenOrientation = ScreenOrientation.Portrait, ParentActivity = typeof(InviteFriendDescriptionActivity))]
	[MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.InviteFriendDescriptionActivity")]
	public class InviteFriendPromoCodeActivity : BaseActivity, IFacebookCallback
	{
		/// <summary>
		/// Filled by FilterSocialNetworks before the buttons are built, in the order the buttons
		/// appear; it always holds at least the QR entry.
		/// </summary>
		private List<SocialNetworkRepresentation> _availableNetworks;
		private InviteFriendCard _card;
		/// <summary>
		/// One share button per entry of _availableNetworks; GetRandomView picks from this list, so
		/// it is never empty once OnCreate has run.
		/// </summary>
		private List<View> _viewsToAnimate;
		private ICallbackManager _callbackManager;
		private ShareDialog _shareDialog;

		public override ApplicationScreenType ScreenType => ApplicationScreenType.InviteFriendSecondScreen;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.invite_friend_screen);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.Title = I18N.NAVIGATION_SHARE_WITH_FRIEND;

			_callbackManager = CallbackManagerFactory.Create();

			FindViewById<ViewGroup>(Resource.Id.socialMediaButtonsScrollView).Visibility = ViewStates.Gone;
			FindViewById<LinearLayout>(Resource.Id.cardHeadlinerLayout).Visibility = ViewStates.Visible;

			// -1 is the fallback when the extra is missing; the card is then whatever GetCard
			// returns for it.
			int cardId = Intent.GetIntExtra("CARD_ID", -1);
			_card = LpBackend.Instance.GetCard(cardId) as InviteFriendCard;

			FindViewById<TextView>(Resource.Id.promoCodeCountMessage).Text = I18N.YOUR_PROMOCODE;
			FindViewById<TextView>(Resource.Id.yourPromoCode).Text = LpBackend.Instance.InviteFriendPromoCode;

			// Codes shorter than 6 characters get their text size set from the promocode_text_size
			// dimension in pixels; longer codes keep the size from the layout.
			if (LpBackend.Instance.InviteFriendPromoCode.Length < 6)
			{
				FindViewById<TextView>(Resource.Id.yourPromoCode).SetTextSize(ComplexUnitType.Px,
					Resources.GetDimensionPixelSize(Resource.Dimension.promocode_text_size));
			}

			FindViewById<TextView>(Resource.Id.shareYourPromocodeMessage).Text = I18N.SHARE_YOUR_PROMOCODE;

			ImageView qrCodeImageView = FindViewById<ImageView>(Resource.Id.qrCodeImageView);

			// The QR image encodes the card's QrCodeLink, turned from a bit matrix into bytes that
			// LoadImage can show.
			var qrCodeData = FastBitmapCache.ConvertBitMatrixToByteArray(QRCodeGenerator.GenerateQrCodeBits(_card.QrCodeLink, 2));

			LoadImage(qrCodeImageView, qrCodeData, ImageTypesToLoad.QRcode);

			// Must run before the button loop, which reads the list this call builds.
			FilterSocialNetworks(_card);

			_viewsToAnimate = new List<View>();

			LinearLayout socialNetworkButtonContainerOne = FindViewById<LinearLayout>(Resource.Id.socialNetworkButtonContainerOne);
			LinearLayout socialNetworkButtonContainerTwo = FindViewById<LinearLayout>(Resource.Id.socialNetworkButtonContainerTwo);

			FontsLoader.LoadTypeface(this, "icon_fonts.ttf");

			socialNetworkButtonContainerOne.Visibility = ViewStates.Gone;
			socialNetworkButtonContainerTwo.Visibility = ViewStates.Gone;

			// Rows are filled by index: with 6 networks, indexes 0 to 2 go into row one and 3 to 5
			// into row two. With exactly 4, every index is below 4, so all four share row one.
			// Each row becomes visible only once it gets a button, so a row with none stays
			// hidden.
			for (int i = 0; i < _availableNetworks.Count; i++)
			{
				LinearLayout networkContainer = i < 3 ? socialNetworkButtonContainerOne : socialNetworkButtonContainerTwo;

				if (_availableNetworks.Count == 4)
				{
					networkContainer = i < 4 ? socialNetworkButtonContainerOne : socialNetworkButtonContainerTwo;
				}

				networkContainer.Visibility = ViewStates.Visible;

				SocialNetworkRepresentation networkRepresentation = _availableNetworks[i];

				// Inflated with attachToRoot false, so the button gets the row's layout params but
				// is only added by the AddView call at the end of the loop.
				var socialNetworkButtonContainer =
					(LinearLayout)LayoutInflater.From(this).Inflate(Resource.Layout.social_media_button_with_padding, networkContainer, false);

				ImageButton socialNetworkButton = socialNetworkButtonContainer.FindViewById<ImageButton>(Resource.Id.socialNetworkButton);

				socialNetworkButton.Click += networkRepresentation.OnClickHandler;
				socialNetworkButton.SetImageResource(networkRepresentation.IconResourceId);
				ViewCompat.SetBackground(socialNetworkButton, ContextCompat.GetDrawable(this, networkRepresentation.Background));

				_viewsToAnimate.Add(socialNetworkButton);

				networkContainer.AddView(socialNetworkButtonContainer);
			}

			// Above GingerbreadMr1 is the same as Honeycomb and later, the same check
			// FilterSocialNetworks uses for the Facebook button. On older versions _shareDialog
			// stays null.
			if (Build.VERSION.SdkInt > BuildVersionCodes.GingerbreadMr1)
			{
				FacebookSdk.SdkInitialize(Application.Context);
				_callbackManager = CallbackManagerFactory.Create();
				_shareDialog = new ShareDialog(this);
				_shareDialog.RegisterCallback(_callbackManager, this);
			}

			// Starts the endless pulse loop; it needs _viewsToAnimate to be filled first.
			ButtonPulseAnimation();
		}

		/// <summary>
		/// Shows the Facebook share dialog with a link post only when the dialog can show link
		/// content; otherwise nothing happens. Null or empty arguments are left off the post. It
		/// uses the _shareDialog made in OnCreate.
		/// </summary>
		public void PostMessageToFacebook(string title, string contentUrl, string contentDescription)
		{
			if (ShareDialog.CanShow(Class.FromType(typeof(ShareLinkContent))))
			{
				var linkContent = new ShareLinkContent.Builder();

				if (!string.IsNullOrEmpty(title))
				{
					linkContent.SetContentTitle(title);
				}
				if (!string.IsNullOrEmpty(contentUrl))
				{
					linkContent.SetContentUrl(Android.Net.Uri.Parse(contentUrl));
				}
				if (!string.IsNullOrEmpty(contentDescription))
				{
					linkContent.SetContentDescription(contentDescription);
				}

				ShareLinkContent shareLinkContent = linkContent.Build();

				_shareDialog.Show(shareLinkContent);
			}
		}

		/// <summary>
		/// Passes the result on to the Facebook callback manager, which reports the share dialog's
		/// outcome through OnSuccess, OnCancel or OnError below.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			_callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
		}

		/// <summary>
		/// Keeps the card's networks in their listed order, drops any type not matched below, then
		/// adds SMS if a handler exists, and always adds QR last. Each handler captures the card,
		/// so a click reports its network and card.Id to the backend.
		/// </summary>
		private void FilterSocialNetworks(InviteFriendCard card)
		{
			_availableNetworks = new List<SocialNetworkRepresentation>();
			foreach (SocialNetworkType value in card.NetworkList)
			{
				switch (value)
				{
					case SocialNetworkType.Facebook:
						// Facebook is left out below Honeycomb, where the share dialog is never
						// set up.
						if (Build.VERSION.SdkInt >= BuildVersionCodes.Honeycomb)
						{
							_availableNetworks.Add(new SocialNetworkRepresentation(Resource.Drawable.fb_icon_green, (sender, args) =>
								 {
									 LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialNetworkType.Facebook, card.Id);
								 },
								 Resource.Drawable.bg_circle_fb_light));
						}
						break;
					case SocialNetworkType.Vkontakte:
						_availableNetworks.Add(new SocialNetworkRepresentation(Resource.Drawable.vk_icon_green, (sender, args) =>
							 {
								 LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialNetworkType.Vkontakte, card.Id);
							 },
							 Resource.Drawable.bg_circle_vk_light));
						break;
					case SocialNetworkType.Odnoklassniki:
						_availableNetworks.Add(new SocialNetworkRepresentation(Resource.Drawable.od_icon_green, (sender, args) =>
							 {
								 LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialNetworkType.Odnoklassniki, card.Id);
							 },
							 Resource.Drawable.bg_circle_od_light));
						break;
					case SocialNetworkType.Twitter:
						_availableNetworks.Add(new SocialNetworkRepresentation(Resource.Drawable.tw_icon_green, (sender, args) =>
							 {
								 LpBackend.Instance.OnClickedSocialNetworkButtonOnInviteFriendScreen(SocialNetworkType.Twitter, card.Id);
							 },
							 Resource.Drawable.bg_circle_tw_light));
						break;
				}
			}

			// Probes for an app that can handle an sms view intent; if the package manager finds
			// none, the SMS button is left out.
			var smsIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("sms: "));
			smsIntent.PutExtra("sms_body", "");

			if (PackageManager.QueryIntentActivities(smsIntent, 0).Count > 0)
			{
				_availableNetworks.Add(new SocialNetworkRepresentation(Resource.Drawable.message_icon, (sender, args) =>
					 {
						 LpBackend.Instance.OnClickedSendSmsOnInviteFriendScreen(card.Id);
					 },
					 Resource.Drawable.bg_circle_sms_light));
			}

			// The QR entry is added without any condition, so the button list always has at least
			// one view to animate.
			_availableNetworks.Add(new SocialNetworkRepresentation(Resource.Drawable.qr_icon, (sender, args) =>
			   {
				   // Hides the download button and the card header and shows the QR code view;
				   // OnBackPressed undoes these same three changes.
				   FindViewById(Resource.Id.downloadQrCode).Visibility = ViewStates.Gone;
				   FindViewById<LinearLayout>(Resource.Id.cardHeadlinerLayout).Visibility = ViewStates.Gone;
				   FindViewById<ViewGroup>(Resource.Id.socialMediaButtonsScrollView).Visibility = ViewStates.Visible;
			   },
			   Resource.Drawable.bg_circle_qr_light));
		}

		/// <summary>
		/// While the QR view is shown, Back restores the first layout and keeps the activity open.
		/// Only a Back press from the first layout reaches the base handler.
		/// </summary>
		public override void OnBackPressed()
		{
			if (FindViewById<ViewGroup>(Resource.Id.socialMediaButtonsScrollView).Visibility == ViewStates.Visible)
			{
				FindViewById(Resource.Id.downloadQrCode).Visibility = ViewStates.Visible;
				FindViewById<ViewGroup>(Resource.Id.socialMediaButtonsScrollView).Visibility = ViewStates.Gone;
				FindViewById<LinearLayout>(Resource.Id.cardHeadlinerLayout).Visibility = ViewStates.Visible;

				return;
			}

			base.OnBackPressed();
		}

		/// <summary>
		/// One cycle scales a button up 6% and back, then up 8% and back, taking 100 + 100 + 100 +
		/// 200 ms. It then holds at scale 1 for 2000 ms, so each cycle lasts 2500 ms. Each
		/// animation's end starts the next one, and the last picks a new random button and starts
		/// again, so the loop has no end. The handlers capture animatedView as a variable, so once
		/// the last step reassigns it, every step of the next cycle runs on the new button.
		/// </summary>
		private void ButtonPulseAnimation()
		{
			View animatedView = GetRandomView();
			var animation1 = new ScaleAnimation(1f, 1.06f, 1f, 1.06f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
			{
				Duration = 100,
				FillAfter = true
			};
			var animation2 = new ScaleAnimation(1.06f, 1f, 1.06f, 1f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
			{
				Duration = 100,
				FillAfter = true
			};
			var animation3 = new ScaleAnimation(1f, 1.08f, 1f, 1.08f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
			{
				Duration = 100,
				FillAfter = true
			};
			var animation4 = new ScaleAnimation(1.08f, 1f, 1.08f, 1f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
			{
				Duration = 200,
				FillAfter = true
			};
			// Scales from 1 to 1 on both axes, so it only adds the 2000 ms pause between pulses.
			var animation5 = new ScaleAnimation(1f, 1f, 1f, 1f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f)
			{
				Duration = 2000,
				FillAfter = true
			};

			animation1.AnimationEnd += (sender, args) => { animatedView.StartAnimation(animation2); };
			animation2.AnimationEnd += (sender, args) => { animatedView.StartAnimation(animation3); };
			animation3.AnimationEnd += (sender, args) => { animatedView.StartAnimation(animation4); };
			animation4.AnimationEnd += (sender, args) => { animatedView.StartAnimation(animation5); };
			animation5.AnimationEnd += (sender, args) =>
								   {
									   animation5.Cancel();
									   animatedView = GetRandomView();
									   animatedView.StartAnimation(animation1);
								   };

			animatedView.StartAnimation(animation1);
		}

		/// <summary>
		/// Next's upper bound is exclusive, so any index from 0 to Count - 1 can be picked; the
		/// same button can be picked twice in a row.
		/// </summary>
		private View GetRandomView()
		{
			var rand = new Random();
			int viewPosition = rand.Next(0, _viewsToAnimate.Count);

			return _viewsToAnimate[viewPosition];
		}

		#region Facebook callback

		public void OnCancel()
		{
			Log.Debug("[FB]", "OnCancel()");
		}

		public void OnError(FacebookException p0)
		{
			Log.Debug("[FB]", "OnError()" + p0.Message);
		}

		public void OnSuccess(Object p0)
		{
			Log.Debug("[FB]", "OnSuccess() " + p0);
		}
		#endregion

		/// <summary>
		/// Holds the drawable ids and click handler for one share button; the values are set in the
		/// constructor and never change.
		/// </summary>
		public class SocialNetworkRepresentation
		{
			private readonly EventHandler _onClickHandler;

			public SocialNetworkRepresentation(int iconResourceId, EventHandler onClickHandler, int background)
			{
				IconResourceId = iconResourceId;
				_onClickHandler = onClickHandler;
				Background = background;
			}

			public int IconResourceId { get; }

			public int Background { get; }

			public EventHandler OnClickHandler => _onClickHandler;
		}
	}

	[Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleInstance, ScreenOrientation = ScreenOrientation.Portrait)]

	public class LikeFacebookActivity : BaseActivity
	{
		/// <summary>
		/// The card is found by the "CARD_ID" extra; its PreviewImage, PreviewText and GroupId fill
		/// the screen.
		/// </summary>
		private FollowGroupFacebookCard _card;
		
		private ImageView _backgroundImageView;
		private int _cardId;

		/// <summary>
		/// Set by OnActivityResult when Facebook returns no result bundle, and cleared by
		/// OnResumeFragments once the user has been told.
		/// </summary>
		private bool _facebookCrashed;		
		/// <summary>
		/// Set from the "object_is_liked" value in Facebook's result, and cleared by
		/// OnResumeFragments after it reports the like to the backend.
		/// </summary>
		private bool _isLiked;
		private ICallbackManager callbackManager;

		public override ApplicationScreenType ScreenType => ApplicationScreenType.LikeFacebookScreen;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.facebook_card_like_screen);

			SupportActionBar.SetDisplayHomeAsUpEnabled(true);

			_cardId = Intent.GetIntExtra("CARD_ID", -1);
			_card = LpBackend.Instance.GetCard(_cardId) as FollowGroupFacebookCard;

			_facebookCrashed = false;
			_isLiked = false;

			_backgroundImageView = FindViewById<ImageView>(Resource.Id.backgroundImageView);

			// The background is set only when the preview image has loaded and the layout has an
			// image view for it.
			if (_card.PreviewImage.IsLoaded() && _backgroundImageView != null)
			{
				LoadLPImage(_backgroundImageView, _card.PreviewImage, ImageTypesToLoad.ImageView);
			}

			var header = FindViewById<TextView>(Resource.Id.headerText);
			var description = FindViewById<TextView>(Resource.Id.description);

			header.Text = _card.PreviewText;
			description.Text = I18N.FACEBOOK_LIKE_DO_LIKE;

			var likeView = (Xamarin.Facebook.Share.Widget.LikeView)FindViewById(Resource.Id.likeButton);
			likeView.SetForegroundColor(5570560);

			likeView.SetLikeViewStyle(Xamarin.Facebook.Share.Widget.LikeView.Style.Button);
			likeView.SetAuxiliaryViewPosition(Xamarin.Facebook.Share.Widget.LikeView.AuxiliaryViewPosition.Inline);
			// The LikeView targets the card's group as a Facebook page, with its URL built from
			// the card's GroupId.
			likeView.SetObjectIdAndType("https://www.facebook.com/" + _card.GroupId, Xamarin.Facebook.Share.Widget.LikeView.ObjectType.Page);
			callbackManager = CallbackManagerFactory.Create();
		}

		/// <summary>
		/// Only records the outcome in the flags; acting on them is left to OnResumeFragments. Any
		/// exception, such as a null data intent, is caught and logged, so the flags then keep
		/// their earlier values.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			try
			{
				_canShowDialog = true;

				var extras = data.Extras;
				Bundle bundle = extras.GetBundle("com.facebook.platform.protocol.RESULT_ARGS");

				if (bundle != null)
				{
					_isLiked = bundle.GetBoolean("object_is_liked");
				}
				else
				{
					LpLogger.LOG_W("Facebook bundle in OnActivityResult is null. Facebook SDK may be crashed.");
					_facebookCrashed = true;
				}

				callbackManager.OnActivityResult(requestCode, (int)resultCode, data);
			}
			catch (System.Exception ex)
			{
				Log.Error("[IPL]", "Error " + ex);
			}
		}

		/// <summary>
		/// When offline it shows a message and returns before reading the flags, so they stay set
		/// for the next resume. Each flag is cleared before it is acted on, so one result acts only
		/// once.
		/// </summary>
		protected override void OnResumeFragments()
		{
			base.OnResumeFragments();

			if (!IsOnline())
			{
				TorriDor.MessagesConstructor.CreateOkMessage(I18N.INET_REQUIRED_TO_CONTINUE);

				return;
			}

			if (_facebookCrashed)
			{
				_facebookCrashed = false;
				TorriDor.MessagesConstructor.CreateOkMessage(I18N.LIKE_FACEBOOK_INSTALL_OFFICIAL_APP);
			}

			if (_isLiked)
			{
				_isLiked = false;
				LpBackend.Instance.OnLikeFacebookDetected();
			}
		}

		/// <summary>
		/// A null active network info means no network, which counts as offline, as does a network
		/// that is neither connected nor connecting.
		/// </summary>
		private bool IsOnline()
		{
			ConnectivityManager cm = (ConnectivityManager)GetSystemService(ConnectivityService);
			NetworkInfo networkInfo = cm.ActiveNetworkInfo;

			return networkInfo != null && networkInfo.IsConnectedOrConnecting;
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			switch (item.ItemId)
			{
				// The Up button closes this activity; other items go to the base class.
				case Android.Resource.Id.Home:
					Finish();
					return true;				
			}

			return base.OnOptionsItemSelected(item);
		}
	}
}
