/*
 * Dialog for picking one of GiftCertificatesModule's certificates or adding a new one. InitList
 * fills the radio group through a GiftCertificateList and appends the add-new row into RootLayout.
 * Both actions call the module and then dismiss the dialog.
 */
using Android.Support.V4.Content;
using Android.Widget;
using Frontend;
using Frontend.Activities.Viewhelpers;
using Frontend.Customviews;
using static Frontend.LpApplication;
using Frontend.Messages;
using TorriDor;
using Java.Lang;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Modules.GiftCertificates
{
    public class GiftCertificateListFragment : AbstactChooserDialogFragment
    {
        public static GiftCertificateListFragment NewInstance()
        {
            return new GiftCertificateListFragment();
        }

        protected override string TitleDialog { get { return GiftCertificatesTexts.SELECT_GIFT_CARD; } }

        protected override void InitList(Context inflaterContext, CustomRadioGroup radioGroup)
        {
            var paymentDialogChooser = new GiftCertificateList(inflaterContext);
            paymentDialogChooser.SetupRadioButtons(radioGroup, GiftCertificatesModule.Instance.GiftCertificates);
            paymentDialogChooser.InflateAddNewCard(RootLayout as ViewGroup);
            paymentDialogChooser.ClickAddNewCard += () =>
            {
                // The module is called first, and the dialog is dismissed regardless of what that
                // call does.
                GiftCertificatesModule.Instance.OnClickedAddNewGiftCertificate();
                Dismiss();
            };
            paymentDialogChooser.SelectedPaymentMethod += (certificate) =>
            {
                GiftCertificatesModule.Instance.SelectGiftCertificate(certificate);
                Dismiss();
            };
        }
    }
}
