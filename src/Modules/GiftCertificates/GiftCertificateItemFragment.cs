/*
 * Shows the purchasable gift certificates from LpBackend in a RecyclerView. The nested adapter
 * builds one row per backend item and binds its name, description and price. It also tags each
 * row's container with the item Id. A tap looks the item up again by that Id, stores it as the
 * host activity's selected gift, and passes it to LpBackend together with the activity's selected
 * image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.GiftCertificates;
using BackendLibrary.Utils.i18n;
using Frontend.Helpers;
using TorriDor;

namespace Modules.GiftCertificates
{
    public partial class GiftCertificateItemFragment : Android.Support.V4.App.Fragment
    {
        private RecyclerView _certificateGiftsList;
        private CertificateGiftsAdapter _certificateGiftsAdapter;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var rootview = inflater.Inflate(Resource.Layout.GiftCertificateItemFragmentLayout, container, false);
            rootview.FindViewById<TextView>(Resource.Id.title).Text = I18N.SELECT_GIFT_CERTIFICATE;

            _certificateGiftsList = rootview.FindViewById<RecyclerView>(Resource.Id.certificate_gifts_list);
            // The cast requires the fragment to be hosted by a GiftCertificateActivity; stable IDs
            // depend on the values from GetItemId below.
            _certificateGiftsAdapter = new CertificateGiftsAdapter((GiftCertificateActivity) Activity);
            _certificateGiftsAdapter.HasStableIds = true;
            _certificateGiftsList.HasFixedSize = true;

            var layoutManager = new LinearLayoutManager(Activity);
            _certificateGiftsList.SetLayoutManager(layoutManager);
            _certificateGiftsList.SetAdapter(_certificateGiftsAdapter);

            return rootview;
        }

        public partial class CertificateGiftsAdapter : UniversalRecyclerAdapter2<GiftCertificateItem>
        {
            /// <summary>
            /// Being weak, the reference does not keep a finished activity alive, and taps are
            /// ignored once the activity has been collected.
            /// </summary>
            private WeakReference<GiftCertificateActivity> _activityRef;

            public override long GetItemId(int position)
            {
                try
                {
                    var adapterItem = _items[position];
                    if (adapterItem.ItemType == Resource.Id.gift_certificate_item)
                    {
                        // Example: Id 7 gives 71 and Id 12 gives 121; rows of other types and
                        // positions outside _items fall through to -1.
                        return 1 + adapterItem.DataItem.Id * 10;
                    }
                }
                catch (ArgumentOutOfRangeException)
                {
                }
                return -1;
            }

            protected override IList<AdapterItem> GetAdapterItemList()
            {
                var items = new List<AdapterItem>();
                // Every entry becomes a row of the single gift_certificate_item type, so an empty
                // backend list gives an empty adapter.
                foreach (var certificateItem in LpBackend.Instance.GiftCertificateItems)
                {
                    items.Add(new AdapterItem(certificateItem, Resource.Id.gift_certificate_item));
                }
                return items;
            }

            protected override void ProceedWithItem(AdapterViewHolder viewHolder, int itemType, GiftCertificateItem dataItem)
            {
                if (itemType != Resource.Id.gift_certificate_item)
                    return;

                var container = viewHolder.FindViewById<View>(Resource.Id.item_container);
                var name = viewHolder.FindViewById<TextView>(Resource.Id.gift_name);
                var description = viewHolder.FindViewById<TextView>(Resource.Id.gift_description);
                var price = viewHolder.FindViewById<TextView>(Resource.Id.gift_price);

                // The adapter itself handles the click, and the Id tag lets OnClick find the data
                // item without holding a reference to it.
                container.SetOnClickListener(this);
                container.SetTag(Resource.String.tag_gift_certificate_id, dataItem.Id);
                name.Text = dataItem.Name;
                description.Text = dataItem.Description;
                price.Text = dataItem.GetPriceToShow();
            }

            public override void OnClick(View v)
            {
                if (v.Id == Resource.Id.item_container)
                {
                    var selectedItem = LpBackend.Instance.GiftCertificateItems
                        .FirstOrDefault(item => item.Id == (int) v.GetTag(Resource.String.tag_gift_certificate_id));

                    GiftCertificateActivity activity;
                    _activityRef.TryGetTarget(out activity);
                    if (activity != null)
                    {
                        activity.SelectedCertificateGift = selectedItem;
                        LpBackend.Instance.OnClickedGiftCertificateItem(activity.SelectedCertificateGift, activity.SelectedCertificateImage);
                    }
                }
            }
        }
    }
}
