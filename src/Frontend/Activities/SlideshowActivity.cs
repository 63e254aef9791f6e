/*
 * Runs a paged introductory slideshow whose page count comes from the SLIDES_COUNT extra, with a
 * page indicator and a single accent button. The button moves to the next page, or on the last
 * page hands control to the backend to leave the loading flow. Back exits the app.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using Android.Util;
using BackendLibrary;
using Android.Views;
using Frontend.Customviews;
using BackendLibrary.Backend.Utils;
using TorriDor.Droid.Customviews;
using Frontend.Fragments;
using Android.Support.V4.View;
using BackendLibrary.Utils.i18n;

namespace Frontend.Activities
{
	[Activity (
		Theme = "@style/SyveTorTheme",
		LaunchMode = LaunchMode.SingleTop,
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class SlideshowActivity : BaseActivity
	{
		public const string SLIDES_COUNT = "SLIDES_COUNT";
		NavigationButtonsView _navigationButtons;
		public override ApplicationScreenType ScreenType {
			get {
				return ApplicationScreenType.SlideshowScreen;
			}
		}
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			SetContentView (Resource.Layout.activity_slideshow);
			SupportActionBar.Hide ();
			// Without the extra the count is 0.
			int slidesCount = Intent.GetIntExtra (SLIDES_COUNT, 0);
			_navigationButtons = FindViewById<NavigationButtonsView> (Resource.Id.navigation_buttons);
			var adapter = new SlideshowFragmentAdapter (SupportFragmentManager, slidesCount);

			var pager = FindViewById<ViewPager> (Resource.Id.slideshow_pager);
			pager.PageScrollStateChanged += (object sender, ViewPager.PageScrollStateChangedEventArgs e) => {
				// Relabels the button once the pager has settled on the last page. With 3 slides
				// that means index 2 while the scroll state is idle.
				if (pager.CurrentItem == slidesCount - 1 && e.State == ViewPager.ScrollStateIdle) {
					_navigationButtons.SetOneLongAccentButton (I18N.START_NOW, null);
				}
			};
			pager.Adapter = (PagerAdapter)adapter;
			var indicator = FindViewById<CirclePageIndicator> (Resource.Id.slideshow_page_indicator);
			indicator.SetViewPager (pager);
			indicator.SetSnap (true);
			_navigationButtons.SetOneLongAccentButton (I18N.NEXT, (e, a) => {
				// On the last page the same NEXT handler finishes the slideshow through the
				// backend.
				if (pager.CurrentItem == slidesCount - 1) {
					LpBackend.Instance.NavigateFromLoadingScreen ();
				} else {
					// Advances through the indicator bound to the pager above, not through the
					// pager directly.
					var currentSlide = pager.CurrentItem + 1;
					indicator.SetCurrentItem (currentSlide);
				}
			});
		}

		public override void OnBackPressed ()
		{
			// Back exits the whole application instead of returning to a previous screen.
			LpFrontend.Exit ();
		}
	}
}
