/*
 * Slideshow page that shows the slide at its position among those slide drawables that load as
 * bitmaps taller than 2 pixels.
 */
using System.Linq;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.Content;
using Android.Views;
using Android.Widget;
using Frontend.Helpers;
using Fragment = Android.Support.V4.App.Fragment;

namespace Frontend.Fragments
{
    /// <summary>
    /// Page of the first-launch slideshow: the position-th slide picture of the build (the drawables LpFrontend.ShowSlideshowScreen counts)
    /// </summary>
    public class SlideshowFragment : Fragment
    {
        private static readonly int[] SlideDrawables = { Resource.Drawable.slide_1, Resource.Drawable.slide_2, Resource.Drawable.slide_3, Resource.Drawable.slide_4, Resource.Drawable.slide_5, Resource.Drawable.slide_6 };

        public SlideshowFragment()
        {
        }

        /// <summary>
        /// The position is kept in the arguments, which survive when the framework recreates the
        /// fragment through the parameterless constructor.
        /// </summary>
        public SlideshowFragment(int position)
        {
            var args = new Bundle();
            args.PutInt(Consts.SlideshowFragmentElementId, position);
            Arguments = args;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Missing arguments give position 0.
            var position = Arguments?.GetInt(Consts.SlideshowFragmentElementId) ?? 0;
            var slides = SlideDrawables
                .Select(id => ContextCompat.GetDrawable(Activity, id))
                .Where(drawable => drawable is BitmapDrawable && ((BitmapDrawable)drawable).Bitmap.Height > 2)
                .ToList();

            var view = inflater.Inflate(Resource.Layout.slideshow_layout, container, false);
            // A position past the filtered slides leaves the image as the layout defines it.
            if (position < slides.Count)
                view.FindViewById<ImageView>(Resource.Id.slide_image).SetImageDrawable(slides[position]);
            return view;
        }
    }
}
