/*
 * Full-screen list of the user's gift certificates, opened from the profile. The base methods
 * activity renders it through a GiftCertificateList chooser, and this class supplies the title,
 * the list source and the empty-state image and texts. Implementing IListUpdateble lets
 * GiftCertificatesFrontend refresh it after changes.
 */
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Frontend;
using Frontend.Activities;
using Frontend.Activities.Viewhelpers;
using TorriDor;

namespace Modules.GiftCertificates
{
    [Activity(
        Theme = "@style/SyveTorTheme.BaseNoActionBar",
        ScreenOrientation = ScreenOrientation.Portrait)]
    public class GiftCertificatesListProfileActivity : AbstactMethodsActivity<GiftCertificate>, IListUpdateble
    {
        protected override AbstactDialogChooser<GiftCertificate> InitChooser()
        {
            return new GiftCertificateList(this);
        }

        protected override string ActivityTitle { get { return GiftCertificatesTexts.GIFT_CARDS_HEADER; } }

        /// <summary>
        /// Because the property is expression-bodied, the module's current list is read on every
        /// access rather than captured once.
        /// </summary>
        protected override IList<GiftCertificate> MethodsList => GiftCertificatesModule.Instance.GiftCertificates;

        protected override int EmptyImageResource { get { return Resource.Drawable.company_empty_img; } }

        protected override string EmptyTitleText { get { return GiftCertificatesTexts.NO_GIFT_CARDS_HEADER; } }

        protected override string EmptyDescriptionText { get { return GiftCertificatesTexts.NO_GIFT_CARDS_HINT; } }

    }
}
