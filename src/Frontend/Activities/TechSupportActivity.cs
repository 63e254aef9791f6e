/*
 * Shows the tech support screen: one button that asks the backend to compose an email to support,
 * plus the user's public id, the build version and the last sync timestamp, each under a localized
 * title. Everything is filled once in OnCreate and not refreshed while the screen stays open.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using BackendLibrary;
using BackendLibrary.Backend.Utils;
using Frontend.Customviews;
using Frontend.Helpers;
using BackendLibrary.Utils.i18n;
using Android.Support.V7.Widget;
using Plugin.Messaging;

namespace Frontend.Activities
{
	/// <summary>
	/// Declares MainScreenActivity as the parent twice: as an attribute, and as support-library
	/// metadata that older platform versions read.
	/// </summary>
	[Activity (
		Theme = "@style/SyveTorTheme",
		LaunchMode = LaunchMode.SingleTop,
		ScreenOrientation = ScreenOrientation.Portrait,
		ParentActivity = typeof(MainScreenActivity))]
	[MetaData ("android.support.PARENT_ACTIVITY", Value = "frontend.activities.MainScreenActivity")]
	public class TechSupportActivity : BaseActivity
	{
		private TextView _profileIdentifierTitleTextView;
		private TextView _profileIdentifierTextTextView;
		private NavigationButtonsView _navigationButtons;
		public override ApplicationScreenType ScreenType {
			get {
				return ApplicationScreenType.TechsupportScreen;
			}
		}
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.activity_tech_support);
			SupportActionBar.Title = I18N.NAVIGATION_TECHSUPPORT;
			SupportActionBar.SetDisplayHomeAsUpEnabled (true);
			_navigationButtons = FindViewById<NavigationButtonsView> (Resource.Id.navigation_buttons);
			// The button's only action is the backend call; the screen itself stays open.
			_navigationButtons.SetOneLongAccentButton (I18N.WRITE_TO_TECHSUPPORT, delegate {
				LpBackend.Instance.WriteEmailToSupport();
			});
			var writeTechSupportImage = FindViewById<TextView>(Resource.Id.write_techsupport_icon);
			// The typeface is loaded with the icon view's own context; the letter set next is a
			// glyph of that font, not readable text.
			var typeFace = FontsLoader.LoadTypeface(writeTechSupportImage.Context, "icon_fonts.ttf");
			writeTechSupportImage.SetTypeface(typeFace, TypefaceStyle.Normal);
			writeTechSupportImage.Text = "f";
			FindViewById<TextView>(Resource.Id.info_screen_your_id_title).Text = I18N.INFO_SCREEN_YOUR_ID;
			// The id and the build version are converted with ToString and shown as the backend
			// returns them, with no extra formatting.
			FindViewById<TextView>(Resource.Id.info_screen_your_id).Text = LpBackend.Instance.PublicId.ToString();
			FindViewById<TextView>(Resource.Id.info_screen_version_title).Text = I18N.INFO_SCREEN_VERSION;
			FindViewById<TextView>(Resource.Id.info_screen_version).Text = LpBackend.Instance.PlatformConfiguration.BuildVersion.ToString();
			FindViewById<TextView>(Resource.Id.techsupport_last_timestamp_title).Text = I18N.TECHSUPPORT_LAST_TIMESTAMP;
			// LastSyncTimestamp is already a string and is shown unchanged.
			FindViewById<TextView>(Resource.Id.techsupport_last_timestamp).Text = LpBackend.Instance.LastSyncTimestamp;
		}
	}
}
