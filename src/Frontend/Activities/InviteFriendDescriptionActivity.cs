/*
 * Shows an invite-friend card looked up by the CARD_ID extra, closing at once when no such card
 * exists. Each bonus gets one inflated row with its text and sender points. The share button hands
 * the card to the backend. The background picture is reloaded on content updates.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities
{
	/// <summary>
	/// First screen of the invite-friend card: the card picture, its header, what each invited friend brings, and the share button
	/// that leads to the promo code screen
	/// </summary>
	[Activity(
		Theme = "@style/SyveTorTheme",
		ScreenOrientation = ScreenOrientation.Portrait,
		ParentActivity = typeof(MainScreenActivity))]
	[MetaData("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
	public class InviteFriendDescriptionActivity : BaseActivity
	{
		private InviteFriendCard _card;
		private ImageView _backgroundImage;

		public override ApplicationScreenType ScreenType => ApplicationScreenType.InviteFriendFirstScreen;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// The id is 0 when the extra is missing. A missing card and a card of another type
			// both make the cast null, so the activity ends before SetContentView.
			_card = LpBackend.Instance.GetCard(Intent.GetIntExtra("CARD_ID", 0)) as InviteFriendCard;
			if (_card == null)
			{
				Finish();
				return;
			}
			SetContentView(Resource.Layout.activity_invite_friend_description);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			SupportActionBar.Title = _card.PreviewText;
			ShowPointsAction = true;

			_backgroundImage = FindViewById<ImageView>(Resource.Id.background_image);
			FindViewById<TextView>(Resource.Id.invite_friend_header).Text = _card.Header;

			var bonusesContainer = FindViewById<LinearLayout>(Resource.Id.bonuses_container);
			foreach (var bonus in _card.Bonuses)
			{
				var bonusView = LayoutInflater.Inflate(Resource.Layout.activity_invite_friend_description_bouns_element, bonusesContainer, false);
				bonusView.FindViewById<TextView>(Resource.Id.bonus_points_text).Text = bonus.Text;
				bonusView.FindViewById<TextView>(Resource.Id.bonus_points_value).Text = bonus.PointsForSender.ToString();
				// The get-points part of a row shows only for a positive sender bonus and only
				// while the hide_points_everywhere feature is off.
				bonusView.FindViewById(Resource.Id.get_points_container).Visibility =
					bonus.PointsForSender > 0 && !LpBackend.Instance.IsFeatureActive("hide_points_everywhere") ? ViewStates.Visible : ViewStates.Gone;
				bonusesContainer.AddView(bonusView);
			}

			var shareButton = FindViewById<TextView>(Resource.Id.share_to_friends_button);
			shareButton.Text = I18N.SHARE_TO_FRIENDS_BUTTON;
			shareButton.Click += delegate
			{
				PreventViewDoubleClick(shareButton);
				LpBackend.Instance.OnClickedInviteButtonOnInviteFriendFirstcreen(_card);
			};

			LoadCardImage();
		}

		protected override void OnContentUpdated(Bundle param = null)
		{
			base.OnContentUpdated(param);
			// _card is null when OnCreate finished early, so updates arriving then are ignored.
			if (_card != null)
				LoadCardImage();
		}

		private void LoadCardImage()
		{
			// The big image is used only once it has loaded; until then the preview is shown. A
			// later call from OnContentUpdated switches to the big image once it is ready.
			var image = _card.BigImage != null && _card.BigImage.IsLoaded() ? _card.BigImage : _card.PreviewImage;
			if (image != null)
				LoadLPImage(_backgroundImage, image);
		}

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				Finish();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}
	}
}
