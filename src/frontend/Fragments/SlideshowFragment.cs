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
        private static readonly int[] SlideDrawables = { 2130837764, 2130837765, 2130837766, 2130837767, 2130837768, 2130837769 };

        public SlideshowFragment()
        {
        }

        public SlideshowFragment(int position)
        {
            var args = new Bundle();
            args.PutInt(Consts.SlideshowFragmentElementId, position);
            Arguments = args;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var position = Arguments?.GetInt(Consts.SlideshowFragmentElementId) ?? 0;
            var slides = SlideDrawables
                .Select(id => ContextCompat.GetDrawable(Activity, id))
                .Where(drawable => drawable is BitmapDrawable && ((BitmapDrawable)drawable).Bitmap.Height > 2)
                .ToList();

            var view = inflater.Inflate(Resource.Layout.slideshow_layout, container, false);
            if (position < slides.Count)
                view.FindViewById<ImageView>(Resource.Id.slide_image).SetImageDrawable(slides[position]);
            return view;
        }
    }
}
