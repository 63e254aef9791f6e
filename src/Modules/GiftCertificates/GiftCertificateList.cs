/*
 * Dialog-chooser binding for saved gift certificates. Each row shows the certificate's formatted
 * number, and the module's current selection is preselected. A row's delete button removes that
 * certificate through GiftCertificatesModule.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Frontend.Activities;
using Frontend.Activities.Viewhelpers;
using TorriDor;

namespace Modules.GiftCertificates
{
    public class GiftCertificateList : AbstactDialogChooser<GiftCertificate>
    {
        public GiftCertificateList(Context context) : base(context)
        {
            CurrentMethod = GiftCertificatesModule.Instance.GetCurrentSelectedGiftCertificate();
        }

        protected override void SetupMethodText(TextView paymentText, GiftCertificate method)
        {
            paymentText.Text = method.FormattedNumber;
        }

        protected override void SetupDeleteButton(View deleteButton, GiftCertificate method)
        {
            deleteButton.Click += (sender, args) => { GiftCertificatesModule.Instance.DeleteGiftCertificate(method); };
        }
    }
}
