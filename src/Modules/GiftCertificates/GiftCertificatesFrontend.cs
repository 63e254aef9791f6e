/*
 * Android side of IGiftCertificatesFrontend. It opens the certificate chooser dialog, the profile
 * list activity and the keypad add screen, and it refreshes the list on the current screen. All of
 * these work from ScreenController.Context.
 */
using Android.Content;
using Android.Views;
using Frontend.Activities;
using static Frontend.LpApplication;
using TorriDor;
using Modules.PaymentProcessing;

namespace Modules.GiftCertificates
{
    public class GiftCertificatesFrontend : IGiftCertificatesFrontend
    {
        public void ShowGiftCertificatesListScreen()
        {
            GiftCertificateListFragment.NewInstance().ShowFragment();
        }

        public void ShowGiftCertificatesListScreenProfile()
        {
            var context = Frontend.LpApplication.ScreenController.Context;
            var intent = new Intent(context, typeof(GiftCertificatesListProfileActivity));
            context.StartActivity(intent);
        }

        public void ShowAddGiftCertificateScreen()
        {
            var activity = ScreenController.Context as BaseActivity;
            // The add screen is launched for a result, so it needs a BaseActivity; with any other
            // context nothing opens.
            if (activity == null) return;
            var intent = new Intent(activity, typeof(Frontend.Activities.LpKeyboardActivity));
            intent.PutExtra("TitleKey", GiftCertificatesTexts.ADD_NEW_GIFT_CARD_HEADER);
            // Request code 100 identifies this launch when the result comes back to that activity.
            intent.PutExtra("Keyboardtype", (int)LpKeyboardActivity.LpKeyboardType.Giftcertificate);
            activity.StartActivityForResult(intent, 100);
        }

        public void UpdateGiftCertificatesList()
        {
            var context = ScreenController.Context;
            // Only screens implementing IListUpdateble, such as
            // GiftCertificatesListProfileActivity, are refreshed; on any other screen the call
            // does nothing.
            if (context is IListUpdateble)
                ((IListUpdateble) context).UpdatePaymentMethodsList();
        }
    }
}
