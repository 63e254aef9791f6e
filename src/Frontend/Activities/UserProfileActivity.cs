/*
 * The user profile screen. OnCreate sets up paddings, the toolbar, the option buttons, points,
 * public id and name, and embeds the personal info form, whose answers the bottom button submits.
 * The _hasImage flag drives what tapping the photo does and which menu items show, and every
 * change to it calls InvalidateOptionsMenu. A new photo flows from OnActivityResult through
 * _photoChooser into SaveImage, which shows the bitmap and stores it as PNG bytes in the backend.
 */
using System.IO;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Utils.i18n;

using Frontend.Activities.Viewhelpers;
using Frontend.Fragments;
using Frontend.Helpers.TakePhoto;
using Frontend.Utils.Androidextensions;

using TorriDor;
using TorriDor.Utils;

using Frontend.Customviews;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Frontend.Activities
{

	[Activity(Theme = "@style/SyveTorTheme.BaseNoActionBar", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
	public class UserProfileActivity : BaseActivity, IUserProfilePhoto
	{
		private BottomButton _bottomButton;
		private NativeFormFragment _formFragment;
		private TextView _userId;
		private TextView _points;
		private CollapsingToolbarLayout _collapsingLayout;
		private Toolbar _toolbar;
		private TakePhotoFromActivity _photoChooser;
		private ImageView _userProfileImage;



		public override ApplicationScreenType ScreenType => ApplicationScreenType.PersonalInfoScreen;
		private bool _hasImage;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.user_profile_screen);

			// This must run after SetContentView, because the setuper's constructor and Setup look
			// up views in this layout.
			new UserProfilePaddingsSetuper(this).Setup();
			SetupToolbar();
			SetupBottomButton();
			SetupPaymentMethodsButton();
			SetupGiftCertificatesButton();

			ColoredLines();
			ColoredTexts();

			// With this feature on, the points row and the divider line below it are hidden.
			if (LpBackend.Instance.IsFeatureActive("hide_points_everywhere"))
			{
				FindViewById(Resource.Id.points_container).Visibility = ViewStates.Gone;
				FindViewById(Resource.Id.third_line).Visibility = ViewStates.Gone;
			}
			_formFragment = NativeFormFragment.NewInstance(NativeFormFragment.Type.PersonalInfo, WhenShow.Default);
			// The form fragment is kept in _formFragment because the bottom button reads its
			// answers.
			SupportFragmentManager.BeginTransaction().Add(Resource.Id.form_fragment_container, _formFragment).Commit();
			_points = FindViewById<TextView>(Resource.Id.points);
			_points.SetTextWithLastSymbolCoin(LpBackend.Instance.Points + " A");
			_userId = FindViewById<TextView>(Resource.Id.used_id);
			_userId.Text = LpBackend.Instance.PublicId.ToString();
			_collapsingLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.toolbar_layout);
			var userName = LpBackend.Instance.GetUserName();
			_collapsingLayout.Title = string.IsNullOrEmpty(userName) ? "\t" : userName;

			_userProfileImage = FindViewById<ImageView>(Resource.Id.user_profile_image);

			_photoChooser = new TakePhotoFromActivity
			{
				MaxNeedImageSize = _userProfileImage.LayoutParameters.Height
			};
			_photoChooser.SetActivity(this);
			_photoChooser.SetCallBacks(SaveImage);
			// With a photo, a tap opens UserPhotoDialog; without one, it goes straight to taking a
			// photo.
			_userProfileImage.Click += (sender, args) =>
			{
				if (_hasImage)
				{
					new UserPhotoDialog().ShowFragment(this);
				}
				else
				{
					TakePhotoWithPermission();
				}
			};
			// A stored image is decoded asynchronously; otherwise the placeholder is shown and
			// _hasImage stays false.
			var bytes = LpBackend.Instance.GetUserProfileImage();
			if (bytes != null)
			{
				SetUserProfileImageAsync(bytes);
			}
			else
			{
				_userProfileImage.SetImageResource(Resource.Drawable.user_profile_no_photo_ic);
			}
		}

		public void TakePhoto()
		{
			TakePhotoWithPermission();
		}

		/// <summary>
		/// Removes the stored image, shows the placeholder and rebuilds the menu, so the delete
		/// option disappears.
		/// </summary>
		public void DeletePhoto()
		{
			LpBackend.Instance.DeleteUserProfileImage();
			_userProfileImage.SetImageResource(Resource.Drawable.user_profile_no_photo_ic);
			_hasImage = false;
			InvalidateOptionsMenu();
		}

		private void TakePhotoWithPermission()
		{
			// A photo is taken only once read storage permission is granted; the denial callback
			// does nothing.
			LpBackend.Instance.Frontend.DoWithPermissionCheck(_photoChooser.TakePhoto, () => { }, LpPermission.ReadStorage);
		}

		private async void SaveImage(Bitmap bitmap)
		{
			// A null bitmap, such as a cancelled pick, is ignored.
			if (bitmap != null)
			{
				var stream = new MemoryStream();
				// PNG is lossless, so the quality argument of 0 does not reduce image quality.
				await bitmap.CompressAsync(Bitmap.CompressFormat.Png, 0, stream);
				var bitmapData = stream.ToArray();
				stream.Close();
				// The bitmap is shown before the backend save, which then runs on the thread pool.
				SetImageBitmap(bitmap);
				await Task.Run(() => LpBackend.Instance.SetUserProfileImage(bitmapData));
			}
			
		}

		private async void SetUserProfileImageAsync(byte[] imageBytes)
		{
			// If decoding fails, BitmapFactory returns null, and SetImageBitmap then clears
			// _hasImage.
			var bitmap = await BitmapFactory.DecodeByteArrayAsync(imageBytes, 0, imageBytes.Length);
			SetImageBitmap(bitmap);
		}

		private void SetImageBitmap(Bitmap bitmap)
		{
			_userProfileImage.SetImageBitmap(bitmap);
			_hasImage = bitmap != null;
			// Rebuilds the menu so its titles and the delete option match _hasImage.
			InvalidateOptionsMenu();
		}

		private void SetupPaymentMethodsButton()
		{
			var container = FindViewById(Resource.Id.payment_methods_container);
			var icon = FindViewById<TextView>(Resource.Id.payment_methods_button);
			icon.SetIconFontSymbol("y");
			// The row is shown and wired up only when the payment module asks for it; otherwise it
			// is removed from the layout.
			if (PaymentModule.NeedToShowCardsAndPaymentMethodsOnUserProfileScreen())
			{
				container.Visibility = ViewStates.Visible;
				container.Click += (sender, args) =>
				{
					PaymentModule.Instance.OnClickedShowPaymentMethodsOnProfileScreen();
				};
			}
			else
			{
				container.Visibility = ViewStates.Gone;
			}
		}

		private void SetupGiftCertificatesButton()
		{
			var container = FindViewById(Resource.Id.gift_certificate_button_container);
			var icon = FindViewById<TextView>(Resource.Id.gift_certificate_button);
			icon.SetIconFontSymbol("@");
			// Same pattern as the payment methods row, driven by the gift certificates module.
			if (GiftCertificatesModule.NeedToShowsOnUserProfileScreen())
			{
				container.Visibility = ViewStates.Visible;
				container.Click += (sender, args) =>
				{
					GiftCertificatesModule.Instance.OnClickedShowGiftCertificatesOnProfileScreen();
				};
			}
			else
			{
				container.Visibility = ViewStates.Gone;
			}
		}

		private void ColoredLines()
		{
			var lines = new[]
						{
							Resource.Id.first_line, Resource.Id.second_line, Resource.Id.third_line
						};
			foreach (var line in lines)
			{
				var v = FindViewById(line);
				// An alpha of 31 out of 255 makes each divider about 12% opaque in the main text
				// color.
				var drawable = new ColorDrawable(new Color(ContextCompat.GetColor(this, Resource.Color.main_text_color))
				{
					A = 31
				});
				ViewCompat.SetBackground(v, drawable);
			}
		}


		private void ColoredTexts()
		{
			var texts = new[]
						{
							Resource.Id.used_id_text,
							Resource.Id.points,
							Resource.Id.user_id_number, Resource.Id.used_id
						};
			foreach (var text in texts)
			{
				var v = FindViewById<TextView>(text);
				// An alpha of 217 out of 255 gives these texts about 85% opacity.
				var color = new Color(ContextCompat.GetColor(this, Resource.Color.main_text_color))
				{
					A = 217
				};
				v.SetTextColor(color);
			}
		}
		public override bool OnCreateOptionsMenu(IMenu menu)
		{
			MenuInflater.Inflate(Resource.Menu.user_profile_menu, menu);
			var changePhotoMenuItem = menu.FindItem(Resource.Id.change_photo_action);
			var deletePhotoMenuItem = menu.FindItem(Resource.Id.delete_photo_action);
			// With a photo, both the change and delete items are titled. Without one, delete is
			// hidden and the change item is titled for upload.
			if (_hasImage)
			{
				changePhotoMenuItem.SetTitle(I18N.CHANGE_PHOTO_ACTION);
				deletePhotoMenuItem.SetTitle(I18N.DELETE_PHOTO_ACTION);
			}
			else
			{
				deletePhotoMenuItem.SetVisible(false);
				changePhotoMenuItem.SetTitle(I18N.UPLOAD_PHOTO);
			}
			return base.OnCreateOptionsMenu(menu);
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Forwards results to the photo chooser, which delivers the picked bitmap through the
			// SaveImage callback.
			_photoChooser.ResultFromActivity(requestCode, resultCode, data);
		}
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Resource.Id.change_photo_action)
			{
				TakePhotoWithPermission();
				return true;
			}
			if (item.ItemId == Resource.Id.delete_photo_action)
			{
				DeletePhoto();
				return true;
			}
			return base.OnOptionsItemSelected(item);
		}


		private void SetupBottomButton()
		{
			_bottomButton = FindViewById<BottomButton>(Resource.Id.bottom_button);
			_bottomButton.SetActionButtonClick((sender, args) =>
			{
				LpBackend.Instance.OnClickedNextButtonOnPersonalInfoScreen(_formFragment.GetAnswers(),true);
			});
			_bottomButton.ActionButtonInvalidate();
		}
		private void SetupToolbar()
		{
			_toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
			SetSupportActionBar(_toolbar);
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
			var drawable = ContextCompat.GetDrawable(this, Resource.Drawable.up_left_arrow_ic);
			// The up arrow is tinted with the main text color.
			drawable.SetColorFilter(new Color(ContextCompat.GetColor(this, Resource.Color.main_text_color)), PorterDuff.Mode.SrcIn);
			SupportActionBar.SetHomeAsUpIndicator(drawable);
			_toolbar.Title = I18N.NAVIGATION_USER_INFO;
		}

		protected override void OnDestroy()
		{
			// Callbacks are detached before destruction so the chooser no longer calls SaveImage
			// on this activity.
			_photoChooser.DetachCallBacks();
			base.OnDestroy();
		}
	}
}
