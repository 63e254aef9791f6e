/*
 * Page that shows one drawable resource cropped to fill the page. The resource id travels in the
 * arguments, so instances come from NewInstance.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Fragment = Android.Support.V4.App.Fragment;

namespace Frontend.Fragments
{
    /// <summary>
    /// Page of a slideshow that shows one image resource over the whole page
    /// </summary>
    public class ImageFragment : Fragment
    {
        private const string ImageResourceKey = "IMAGE_RESOURCE_ID";

        public static ImageFragment NewInstance(int imageResourceId)
        {
            var fragment = new ImageFragment();
            var args = new Bundle();
            args.PutInt(ImageResourceKey, imageResourceId);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // No layout is inflated: the ImageView itself is the page, and CenterCrop makes it
            // fill the page and trim the overflow while keeping proportions.
            var imageView = new ImageView(Activity);
            imageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            imageView.SetImageResource(Arguments.GetInt(ImageResourceKey));
            return imageView;
        }
    }
}
