/*
 * Lists the gift certificate images from LpBackend.Instance.GiftCertificateImages in a vertical
 * RecyclerView and records the tapped image on the host GiftCertificateActivity. On attach, the
 * fragment gives the activity a weak reference to itself, so the activity's OnContentUpdated can
 * reach OnContentUpdated here, which calls the adapter's Update. In the adapter,
 * GetAdapterItemList turns each backend image into an adapter item, ProceedWithItem binds each
 * row's image view at a fixed size, and OnClick maps a tapped view back to its image through a
 * view tag.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using Frontend.Helpers;
using System;
using Android.Graphics;
using static Frontend.Helpers.Consts;
using static BackendLibrary.Utils.i18n.I18N;

namespace Modules.GiftCertificates
{
    public class GiftCertificateImagesFragment : Android.Support.V4.App.Fragment
    {
        RecyclerView _certificatesList;
        CertificateImagesAdapter _certificateImagesAdapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            View view = inflater.Inflate(Resource.Layout.giftcertificate_image_page, container, false);
            view.FindViewById<TextView>(Resource.Id.page_title).Text = SELECT_GIFT_IMAGE;
            _certificatesList = view.FindViewById<RecyclerView>(Resource.Id.certificate_list);
            // HasStableIds requires GetItemId to return a fixed, distinct id for each item, which
            // the formula in GetItemId provides.
            _certificateImagesAdapter = new CertificateImagesAdapter((GiftCertificateActivity)Activity) { HasStableIds = true };

            _certificatesList.HasFixedSize = true;
            LinearLayoutManager mLayoutManager = new LinearLayoutManager(Activity);
            _certificatesList.SetLayoutManager(mLayoutManager);
            _certificatesList.SetAdapter(_certificateImagesAdapter);
            return view;
        }

        public void OnContentUpdated()
        {
            _certificateImagesAdapter.Update();
        }

        /// <summary>
        /// The host must be a GiftCertificateActivity. The `as` cast gives null for any other host,
        /// and the assignment then throws.
        /// </summary>
        public override void OnAttach(Activity activity)
        {
            base.OnAttach(activity);
            (activity as GiftCertificateActivity).FragmentReference = new WeakReference<GiftCertificateImagesFragment>(this);
        }

        public class CertificateImagesAdapter : UniversalRecyclerAdapter2<GiftCertificateImage>
        {
            /// <summary>
            /// Weak, so the adapter does not keep a finished activity alive. OnClick checks the
            /// target before using it.
            /// </summary>
            private WeakReference<GiftCertificateActivity> _activityRef;
            private readonly int _certificateImageHeight;
            private readonly int _certificateImageWidth;
            public CertificateImagesAdapter(GiftCertificateActivity activity)
                : base(new Dictionary<int, int> { { Resource.Id.list_item_certificate_image, Resource.Layout.gift_certificate_image_list_item } })
            {
                _activityRef = new WeakReference<GiftCertificateActivity>(activity);
                // The card size is read once at construction, and every row uses the same width
                // and height.
                var size = LpBackend.Instance.PlatformConfiguration.GetCardImageSize();
                _certificateImageWidth = size.Width;
                _certificateImageHeight = size.Height;
            }
            /// <summary>
            /// An image item's id is 1 + Id * 10, so image Id 7 gives 71, and distinct image ids
            /// give distinct item ids. A position outside the list, or any other item type, returns
            /// -1.
            /// </summary>
            public override long GetItemId(int position)
            {
                try {
                    AdapterItem adapterItem = _items[position];
                    if (adapterItem.ItemType == Resource.Id.list_item_certificate_image)
                        return 1 + adapterItem.DataItem.Id * 10;
                } catch (ArgumentOutOfRangeException) {
                }
                return -1;
            }

            protected override IList<AdapterItem> GetAdapterItemList()
            {
                // Builds one adapter item per backend image, in backend order. An empty backend
                // collection gives an empty list.
                IList<AdapterItem> itemsList = new List<AdapterItem>();
                foreach (GiftCertificateImage image in LpBackend.Instance.GiftCertificateImages) {
                    itemsList.Add(new AdapterItem(image, Resource.Id.list_item_certificate_image));
                }
                return itemsList;
            }
            protected override void ProceedWithItem(AdapterViewHolder viewHolder, int itemType, GiftCertificateImage dataItem)
            {
                switch (itemType) {
                    case Resource.Id.list_item_certificate_image: {
                        ImageView imageView = viewHolder.FindViewById<ImageView>(Resource.Id.certificate_image);
                        // The image Id is stored in the tag so OnClick can find the data item. The
                        // adapter itself handles the click.
                        imageView.SetTag(Resource.Id.field_tag, dataItem.Id);
                        imageView.SetOnClickListener(this);
                        // Each row is forced to the card size read in the constructor.
                        imageView.LayoutParameters.Height = _certificateImageHeight;
                        imageView.LayoutParameters.Width = _certificateImageWidth;
                        // The image Id is passed both as a number and as a string, together with
                        // the fixed size.
                        LoadImageAsynchronously(imageView, dataItem.Id, viewHolder, dataItem.PreviewImage, dataItem.Id + "", _certificateImageWidth, _certificateImageHeight);
                        break;
                    }
                }
            }
            public override void OnClick(View v)
            {
                int id = v.Id;
                if (id == Resource.Id.certificate_image) {
                    // Looks the image up again by its tagged Id. If the backend list no longer
                    // holds that Id, FirstOrDefault yields null, and null is what gets stored and
                    // passed on.
                    GiftCertificateImage giftCertificateImage = LpBackend.Instance.GiftCertificateImages.FirstOrDefault(item => item.Id == ((int) v.GetTag(Resource.Id.field_tag)));

                    GiftCertificateActivity activity = null;
                    _activityRef.TryGetTarget(out activity);
                    // The selection is stored on the activity before the backend is notified, and
                    // only while the activity is still alive.
                    if (activity != null) {
                        activity.SelectedCertificateImage = giftCertificateImage;
                        LpBackend.Instance.OnClickedGiftCertificateImage(giftCertificateImage);
                    }
                }
            }
        }
    }
}
