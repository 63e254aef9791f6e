/*
 * Hosts a two-page ViewPager where the user first picks a gift certificate image and then an item.
 * The chosen image, the chosen item and an email are held here as shared state, and the fragments
 * read and write them through the public properties. The images fragment registers itself through
 * FragmentReference when it attaches, so that OnContentUpdated can pass backend refreshes on to
 * it. Both the hardware back button and the Up button move the pager back one page before they
 * leave the activity. OnNewIntent can jump to a page and preload an email.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using static Frontend.Helpers.Consts;
using System;
using System.Text;
using Android.Widget;

namespace Modules.GiftCertificates
{
    /// <summary>
    /// SingleTop means that a launch reaching this activity while it is already on top arrives
    /// through OnNewIntent on the existing instance, with its selections intact, instead of
    /// creating a second instance.
    /// </summary>
    [global::Android.App.Activity(Theme = "@style/SyveTorTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = global::Android.Content.PM.LaunchMode.SingleTop, WindowSoftInputMode = global::Android.Views.SoftInput.AdjustResize)]
    public class GiftCertificateActivity : BaseActivity
    {
        /// <summary>
        /// Selection state that the fragments fill in and read back. It lives on the activity so it
        /// survives the pager recreating its fragments.
        /// </summary>
        private GiftCertificateImage _selectedCertificateImage;
        private GiftCertificateItem _selectedCertificateGift;
        private string _selectedEmail;


        private ViewPager _viewPager;
        private CertificatePurchasePagerAdapter _certificatePurchasePagerAdapter;
        /// <summary>
        /// The reference is weak so the activity does not keep a destroyed fragment alive.
        /// TryGetTarget may therefore yield null, and callers must check for it.
        /// </summary>
        private WeakReference<GiftCertificateImagesFragment> _fragmentReference;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.giftcertificate);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = I18N.PRESENT_TO_FRIEND;
            ShowPointsAction = false;
            _certificatePurchasePagerAdapter = new CertificatePurchasePagerAdapter(SupportFragmentManager);
            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            _viewPager.Adapter = _certificatePurchasePagerAdapter;

            // The background image is used only when it resolves to a BitmapDrawable taller than 2
            // pixels. A drawable of another type, or a bitmap 1 or 2 pixels high, falls back to
            // the plain gray color.
            BitmapDrawable d = ContextCompat.GetDrawable(this, Resource.Drawable.cafeteria_bg) as BitmapDrawable;
            if (d != null && d.Bitmap.Height > 2)
                FindViewById<ViewGroup>(Resource.Id.main_container).SetBackgroundResource(Resource.Drawable.cafeteria_bg);
            else
                FindViewById<ViewGroup>(Resource.Id.main_container).SetBackgroundResource(Resource.Color.gray_background);
        }



        /// <summary>
        /// Maps the pager position to a screen type: 0 gives the images screen and 1 gives the item
        /// screen. Any other position, or a pager not yet created before OnCreate, reports the form
        /// screen.
        /// </summary>
        public override ApplicationScreenType ScreenType
        {
            get
            {
                if (_viewPager != null) {
                    if (_viewPager.CurrentItem == (int) PageType.ImagesScreen)
                        return ApplicationScreenType.GiftCertificateImagesScreen;
                    if (_viewPager.CurrentItem == (int)PageType.ItemScreen)
                        return ApplicationScreenType.GiftCertificateItemScreen;
                }
                return ApplicationScreenType.GiftCertificateFormScreen;
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // When the extra is absent, -1 is used as the default.
            int targetScreenType = intent.GetIntExtra("SCREEN_TYPE", -1);
            if (intent.HasExtra("GIFT_CERTIFICATE_PARAMS")) {
                Bundle bundle = intent.GetBundleExtra("GIFT_CERTIFICATE_PARAMS");
                // The email is replaced only when the bundle carries the key, so an earlier email
                // is otherwise kept.
                if (bundle.ContainsKey("EMAIL")) {
                    _selectedEmail = bundle.GetString("EMAIL");
                }

            }

            _viewPager.CurrentItem = targetScreenType;
        }

        /// <summary>
        /// Back first steps the pager back. Only on the first page does normal back handling run
        /// and close the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!NavigateViewPagerBack()) {
                base.OnBackPressed();
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;
            // Up follows the same rule as back, but on the first page it finishes the activity
            // directly.
            if (id == Android.Resource.Id.Home) {
                if (!NavigateViewPagerBack())
                    Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        protected override void OnContentUpdated(Bundle bundle)
        {
            // A refresh is forwarded only while the images page is showing and a fragment has
            // registered itself. A fragment that has already been collected is skipped by the
            // null-conditional call.
            if (_viewPager.CurrentItem == (int) PageType.ImagesScreen && _fragmentReference != null) {
                GiftCertificateImagesFragment target;
                _fragmentReference.TryGetTarget(out target);
                target?.OnContentUpdated();
            }
        }

        public GiftCertificateImage SelectedCertificateImage { get => _selectedCertificateImage; set => _selectedCertificateImage = value; }
        public GiftCertificateItem SelectedCertificateGift { get => _selectedCertificateGift; set => _selectedCertificateGift = value; }
        public string SelectedEmail { get => _selectedEmail; set => _selectedEmail = value; }

        /// <summary>
        /// Returns true after moving one page back, for example from ItemScreen (1) to ImagesScreen
        /// (0). On ImagesScreen it returns false, so the caller leaves the activity.
        /// </summary>
        private bool NavigateViewPagerBack()
        {
            if (_viewPager.CurrentItem != (int) PageType.ImagesScreen) {
                _viewPager.CurrentItem = _viewPager.CurrentItem - 1;
                return true;
            }
            return false;
        }

        private class CertificatePurchasePagerAdapter : FragmentStatePagerAdapter
        {
            public CertificatePurchasePagerAdapter(Android.Support.V4.App.FragmentManager fm) : base(fm)
            {
            }

            /// <summary>
            /// The page count follows the number of PageType members. A new member therefore adds a
            /// page, and without its own case in GetItem that page shows an images fragment.
            /// </summary>
            public override int Count => Enum.GetValues(typeof(PageType)).Length;

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                switch ((PageType)position) {
                    case PageType.ItemScreen:
                        return new GiftCertificateItemFragment();
                    // The default case serves ImagesScreen and any position without its own case.
                    default: return new GiftCertificateImagesFragment();
                }
            }
        }

        public WeakReference<GiftCertificateImagesFragment> FragmentReference { get => _fragmentReference; set => _fragmentReference = value; }

        /// <summary>
        /// Member order defines the pager positions, which ScreenType, NavigateViewPagerBack and
        /// GetItem all rely on.
        /// </summary>
        public enum PageType
        {
            ImagesScreen,
            ItemScreen
        }

    }
}
