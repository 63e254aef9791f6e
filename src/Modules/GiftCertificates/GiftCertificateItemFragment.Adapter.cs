/*
 * Constructor of the gift certificate list adapter, with one item id mapped to its row layout.
 */
using System;
using System.Collections.Generic;
using Frontend.Helpers;

namespace Modules.GiftCertificates
{
    public partial class GiftCertificateItemFragment
    {
        public partial class CertificateGiftsAdapter
        {
            public CertificateGiftsAdapter(GiftCertificateActivity activity)
                : base(new Dictionary<int, int> { { Resource.Id.gift_certificate_item, Resource.Layout.gift_certificate_items_list_item } })
            {
                // The weak reference lets the activity be collected while the adapter still
                // exists.
                _activityRef = new WeakReference<GiftCertificateActivity>(activity);
            }
        }
    }
}
