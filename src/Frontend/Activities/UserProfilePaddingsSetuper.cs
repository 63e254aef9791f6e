/*
 * Sizes the collapsing header of the user profile screen. The collapsed toolbar height becomes the
 * app bar behavior's minimum height, and the expanded header height becomes the nested scroll
 * container's top padding. After the first global layout pass it may give the scroll container a
 * minimum height, then unsubscribes, so that check runs only once.
 */
using System;
using Android.App;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Frontend.Activities.Viewhelpers;
using Frontend.Customviews.SmoothAppBarLayout;
using Frontend.Utils.Androidextensions;

namespace Frontend.Activities
{
	public class UserProfilePaddingsSetuper : ActivityViewExtractor
	{
		private readonly View _nestedScrollContainer;
		private int _collaspedHeightToolbar;
		private int _expandedHeightHeader;
		private View _content;

		public UserProfilePaddingsSetuper(Activity activity) : base(activity)
		{
			_nestedScrollContainer = FindViewById(Resource.Id.nested_scroll_container);
		}

		public void Setup()
		{
			SetupNestedScrollView();
			_content = _activity.FindViewById(Android.Resource.Id.Content);
			_content.ViewTreeObserver.GlobalLayout += ViewTreeObserverOnGlobalLayout;
		}



		private void ViewTreeObserverOnGlobalLayout(object o, EventArgs eventArgs)
		{
			var screenHeight = _activity.GetScreenHeightPx();
			var statusBarSize = _activity.GetStatusBarSize();
			var bottomButtonSize = Resources.GetDimensionPixelSize(Resource.Dimension.bottom_button_height);
			
			// Available height example: screen 1920 minus status bar 60 minus bottom button 150
			// gives 1710.
			var height = screenHeight - statusBarSize - bottomButtonSize;
			if (_nestedScrollContainer.Height > height)
			{
				// Applied only when the container is taller than the available height. The minimum
				// height is the screen height plus the container's top padding, minus the
				// collapsed toolbar, status bar, one button height and the bottom button.
				_nestedScrollContainer.SetMinimumHeight(screenHeight + _nestedScrollContainer.PaddingTop - _collaspedHeightToolbar - statusBarSize - Resources.GetDimensionPixelSize(Resource.Dimension.button_height) - bottomButtonSize);
			}
			// Unsubscribing here means the check runs only on the first layout pass, whether or
			// not the minimum height was set.
			_content.ViewTreeObserver.GlobalLayout -= ViewTreeObserverOnGlobalLayout;
		}

		private void SetupNestedScrollView()
		{
			var layout = FindViewById<ViewGroup>(Resource.Id.place_for_nested_scroll);
			var paddingTop = layout.PaddingTop;
			// Collapsed height is the layout's top padding plus the title bar size and the title
			// top padding.
			_collaspedHeightToolbar = paddingTop
									  + Resources.GetDimensionPixelSize(Resource.Dimension.fragment_name_text_title_bar_size)
									  + Resources.GetDimensionPixelSize(Resource.Dimension.fragment_name_text_top_padding);
			SetupAppBarLayout(_collaspedHeightToolbar);
			// Expanded height is two button heights, both vertical paddings of the layout, the
			// toolbar height, the title bar size and the title top padding. Content starts below
			// this padding.
			_expandedHeightHeader = Resources.GetDimensionPixelSize(Resource.Dimension.button_height) * 2 + paddingTop + layout.PaddingBottom
									+ Resources.GetDimensionPixelSize(Resource.Dimension.toolbar_height)
									+ Resources.GetDimensionPixelSize(Resource.Dimension.fragment_name_text_title_bar_size)
									+ Resources.GetDimensionPixelSize(Resource.Dimension.fragment_name_text_top_padding);
			_nestedScrollContainer.SetPadding(0, _expandedHeightHeader, 0, 0);
		}
		private void SetupAppBarLayout(int collaspedHeightToolbar)
		{
			var appBarLayout = FindViewById<AppBarLayout>(Resource.Id.appbar);
			var behavior = new SmoothAppBarLayout.Behavior { MinHeight = collaspedHeightToolbar };
			appBarLayout.SetBehavior(behavior);
		}
	}
}
