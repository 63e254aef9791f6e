/*
 * Pager adapter for a fixed set of full-width slide images, where each page is an ImageFragment
 * for one drawable resource. The page count is fixed at construction from how many of the
 * drawables are bitmaps taller than 2 pixels, and pages are taken from the start of the slide list
 * by position. GetSlideSize gives the pixel size a slide should have at the current screen width.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using BackendLibrary;

namespace Frontend.Fragments
{
	public class BigSlideshowFragmentAdapter : FragmentPagerAdapter
	{
		static readonly int[] Slides = new int[] {
				Resource.Mipmap.bigslide_welcome_bg,
				Resource.Mipmap.menu_bg,
				Resource.Mipmap.bigslide_points_bg,
				Resource.Mipmap.bigslide_cases_bg
			};
		readonly int _slidesCount;
		public BigSlideshowFragmentAdapter(FragmentActivity activity) : base(activity.SupportFragmentManager)
		{
			foreach (var drawableId in Slides)
			{
				// A drawable that is not a BitmapDrawable, or is 2 pixels tall or less, is not
				// counted.
				if (ContextCompat.GetDrawable(activity, drawableId) is BitmapDrawable drawable && drawable.Bitmap.Height > 2)
				{
					_slidesCount++;
				}
			}

		}
		public override int Count => _slidesCount;
		public override Android.Support.V4.App.Fragment GetItem(int position)
		{
			return ImageFragment.NewInstance(Slides[position]);
		}
		public static System.Collections.Generic.KeyValuePair<int, int> GetSlideSize(Context context)
		{
			var resource = ContextCompat.GetDrawable(context, Resource.Mipmap.bigslide_welcome_bg) as BitmapDrawable;
			var resourceHeight = resource.Bitmap.Height;
			var resourceWidth = resource.Bitmap.Width;
			// Keeps the welcome image's aspect ratio at screen width: a 1000x600 image on a 1080
			// px screen gives ratio 0.6 and a 1080x648 slide, returned as the width key and the
			// height value.
			var resourceformat = (float)resourceHeight / resourceWidth;
			var widthScreen = LpBackend.Instance.PlatformConfiguration.GetScreenWidthPx();
			var heightScreen = resourceformat * widthScreen;
			return new System.Collections.Generic.KeyValuePair<int, int>(widthScreen, (int)heightScreen);
		}
	}
}
