/*
 * Builds the settings screen from a fixed layout, showing or hiding each optional row according to
 * backend feature flags and state, and wiring the visible rows to LpBackend callbacks. The
 * recover-points, change-city and change-language rows each toggle a container together with its
 * divider and set an icon-font glyph. The push row mirrors and reports the subscription state. The
 * geofencing row mirrors the fine-location permission and can request it, keeping two
 * SharedPreference flags so that a refused request is not offered again from here.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using BackendLibrary;
using Frontend.Helpers;
using Android.Content.Res;
using Java.Util;
using BackendLibrary.Backend.Utils;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Events;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Utils.i18n;
using Android.Widget;
using Android.Content.PM;
using Android.Support.V4.Content;

namespace Frontend.Activities
{
	[Activity (
		Theme = "@style/SyveTorTheme",
		LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
		ScreenOrientation = ScreenOrientation.Portrait,
		ParentActivity = typeof(MainScreenActivity))]
	[MetaData ("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
	public class SettingsActivity : BaseActivity
	{
		public override ApplicationScreenType ScreenType {
			get {
				return ApplicationScreenType.SettingsScreen;
			}
		}
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.activity_settings);
			SupportActionBar.Title = I18N.NAVIGATION_SETTINGS;
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);

			FindViewById<TextView>(Resource.Id.info_screen_your_id).Text = I18N.INFO_SCREEN_YOUR_ID;
			FindViewById<TextView>(Resource.Id.info_screen_public_id).Text = LpBackend.Instance.PublicId.ToString();

			var recoverPointsContainer = FindViewById<LinearLayout>(Resource.Id.recover_points_container);
			var recoverPointsImage = FindViewById<TextView>(Resource.Id.recover_points_image);
			var recoverPointsText = FindViewById<TextView>(Resource.Id.recover_points_text);
			// Visibility is set in both branches, so the layout's default does not matter, and the
			// divider always follows its container.
			if (LpBackend.Instance.IsFeatureActive("restore-points-screen"))
			{
				recoverPointsContainer.Visibility = ViewStates.Visible;
				FindViewById<View>(Resource.Id.recover_points_divider).Visibility = ViewStates.Visible;

				recoverPointsText.Text = I18N.MOVE_POINTS_FROM_OLD_PHONE_BUTTON;
				recoverPointsContainer.Click += (sender, args) => 
					{
						LpBackend.Instance.OnClickedRecoverAccountOnInfoScreen();
					};

				var typeFaceRecoverPoints = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
				recoverPointsImage.SetTypeface(typeFaceRecoverPoints, TypefaceStyle.Normal);
				// A glyph of the icon font loaded just above, like the other single letters on
				// this screen.
				recoverPointsImage.Text = "b";
			}
			else
			{
				recoverPointsContainer.Visibility = ViewStates.Gone;
				FindViewById<View>(Resource.Id.recover_points_divider).Visibility = ViewStates.Gone;
			}

			var changeCityContainer = FindViewById<LinearLayout>(Resource.Id.change_city_container);
			var citySelectImage = FindViewById<TextView>(Resource.Id.city_select_icon);
			var changeCityTextView = FindViewById<TextView>(Resource.Id.change_city_text);

			// Unlike the recover-points row, this row and the language row are gated by backend
			// properties rather than by a named feature.
			if (LpBackend.Instance.NeedToShowChangeCityButton)
			{
				changeCityContainer.Visibility = ViewStates.Visible;
				FindViewById<View>(Resource.Id.change_city_divider).Visibility = ViewStates.Visible;

				changeCityTextView.Text = I18N.CHANGE_CITY;
				changeCityContainer.Click += (sender, args) => 
					{
						LpBackend.Instance.OnClickedChangeCityOnInfoScreen();
					};

				var typeFace = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
				citySelectImage.SetTypeface(typeFace, TypefaceStyle.Normal);
				citySelectImage.Text = "c";
			}
			else
			{
				changeCityContainer.Visibility = ViewStates.Gone;
				FindViewById<View>(Resource.Id.change_city_divider).Visibility = ViewStates.Gone;
			}

			var changeLanguageContainer = FindViewById<LinearLayout>(Resource.Id.change_language_container);
			var changeLanguageIconTextView = FindViewById<TextView>(Resource.Id.change_language_icon);
			var changeLanguageTextView = FindViewById<TextView>(Resource.Id.change_language_text);

			if (LpBackend.Instance.NeedToShowChangeLanguageButton)
			{
				changeLanguageContainer.Visibility = ViewStates.Visible;
				FindViewById<View>(Resource.Id.change_language_divider).Visibility = ViewStates.Visible;

				changeLanguageTextView.Text = I18N.CHANGE_LANGUAGE;
				changeLanguageContainer.Click += (sender, args) => 
					{
						LpBackend.Instance.OnClickedChangeLanguageOnInfoScreen();
					};

				var typeFace = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
				changeLanguageIconTextView.SetTypeface(typeFace, TypefaceStyle.Normal);
				changeLanguageIconTextView.Text = "d";
			}
			else
			{
				changeLanguageContainer.Visibility = ViewStates.Gone;
				FindViewById<View>(Resource.Id.change_language_divider).Visibility = ViewStates.Gone;
			}

			var unsubscribePushContainer = FindViewById<LinearLayout>(Resource.Id.unsubscribe_push_container);
			var unsubscribePushImage = FindViewById<TextView>(Resource.Id.unsubscribe_push_image);
			var unsubscribePushText = FindViewById<TextView>(Resource.Id.unsubscribe_push_text);
			var subscribePushCheckbox = FindViewById<CheckBox>(Resource.Id.subscribe_push_checkbox);
			// This row has no divider, so only the container's visibility changes.
			if (LpBackend.Instance.IsFeatureActive("unsubscribe-for-push-button"))
			{
				unsubscribePushContainer.Visibility = ViewStates.Visible;

				unsubscribePushText.Text = I18N.WISH_TO_SUBSCRIBE_TO_PUSH;
				unsubscribePushImage.Text = I18N.WISH_TO_SUBSCRIBE_TO_PUSH_DESCRIPTION;

				// The initial state is assigned before the handler is attached, so loading it does
				// not report a change to the backend. Afterwards every toggle passes the new
				// checked state.
				subscribePushCheckbox.Checked = LpBackend.Instance.IsSubscribedToPush;
				subscribePushCheckbox.CheckedChange += (sender, args) =>
				{
					LpBackend.Instance.OnClickedChangePushSubscriptionStatusButtonOnInfoScreen(subscribePushCheckbox.Checked);
				};

			}
			else
			{
				unsubscribePushContainer.Visibility = ViewStates.Gone;
			}


			var subscribeGeofencingContainer = FindViewById<LinearLayout>(Resource.Id.subscribe_geofencing_container);
			var subscribeGeofencingText = FindViewById<TextView>(Resource.Id.subscribe_geofencing_text);
			var subscribeGeofencingCheckbox = FindViewById<CheckBox>(Resource.Id.subscribe_geofencing_checkbox);
			// Runtime location permissions exist from Android 6.0 (BuildVersionCodes.M) on, so on
			// older versions the row is hidden entirely.
			if (LpBackend.Instance.IsGeofencingEnabled() && Build.VERSION.SdkInt >= BuildVersionCodes.M)
			{
				subscribeGeofencingContainer.Visibility = ViewStates.Visible;

				subscribeGeofencingText.Text = I18N.GEOFENCING_SETTING;
                // The box is ticked exactly when fine location is already granted.
                var myGeofencingPermission = ContextCompat.CheckSelfPermission(this, Manifest.Permission.AccessFineLocation) == Permission.Granted;
                subscribeGeofencingCheckbox.Checked = myGeofencingPermission;

				var isShowPermissionRationare = Android.Support.V4.App.ActivityCompat.ShouldShowRequestPermissionRationale(this, Manifest.Permission.AccessFineLocation);
				// The box can be used only while the permission is missing and either the system
				// would still show a rationale or this screen has not asked before. For example,
				// on a first visit (not granted, no rationale, flag false) it is enabled; after a
				// refusal with no rationale and the flag true it is disabled; once the permission
				// is granted it is disabled.
				subscribeGeofencingCheckbox.Enabled = !myGeofencingPermission &&
					(isShowPermissionRationare || !SharedPreference.GetInstance(this).ShowedGeofenceRequestInSettings);
				
				subscribeGeofencingCheckbox.CheckedChange += (sender, args) =>
				{
                    
                    // Unticking does nothing, which also makes the programmatic Checked = false in
                    // the refusal callback below harmless.
                    if (!args.IsChecked)
                        return;
                    // The first callback handles the granted outcome and the second the refused
                    // one. Both switch to the UI thread through RunOnUiThread before touching the
                    // checkbox.
                    LpBackend.Instance.Frontend.DoWithPermissionCheck (() =>
					{
                        this.RunOnUiThread(() =>
                            {
                                // With the permission in hand, geofence zones are refreshed and
                                // geofencing is started. The box is then locked in its ticked
                                // state, and both request flags are recorded: the general one and
                                // the settings-specific one read above.
                                LpApplication.UpdateGeofenceZonesAndInitGeofencing();
                                subscribeGeofencingCheckbox.Enabled = false;
                                SharedPreference.GetInstance(this).ShowedGeofenceRequest = true;
                                SharedPreference.GetInstance(this).ShowedGeofenceRequestInSettings = true;
                            });
                    }, () => 
					{
                        this.RunOnUiThread(() =>
                        {
                            // If the system will no longer show a rationale, the box is disabled
                            // so this screen cannot ask again. Otherwise it stays enabled for
                            // another try.
                            if (!Android.Support.V4.App.ActivityCompat.ShouldShowRequestPermissionRationale (this, Manifest.Permission.AccessFineLocation))
                            {
                                subscribeGeofencingCheckbox.Enabled = false;
                            }
                            // Unticks the box to match the refusal; the early return above ignores
                            // this change.
                            subscribeGeofencingCheckbox.Checked = false;
                            SharedPreference.GetInstance(this).ShowedGeofenceRequest = true;
                            SharedPreference.GetInstance(this).ShowedGeofenceRequestInSettings = true;
                        });
                    }, TorriDor.Utils.LpPermission.Location);
				};
			}
			else
			{
				subscribeGeofencingContainer.Visibility = ViewStates.Gone;
			}

		}
	}
}
