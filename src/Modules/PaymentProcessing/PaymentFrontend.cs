/*
 * Connects payment logic to Android screens by starting activities, showing dialog fragments, or
 * passing updates to the current screen. Every call reads the current context from
 * LpApplication.ScreenController again, so the result depends on which screen is in front at that
 * moment. The class keeps no state of its own. Update calls do nothing when the current screen
 * lacks the matching view interface.
 */
using Android.Content;
using Android.OS;
using TorriDor;
using Modules.Billing;
using System;
using Android.App;
using Frontend;
using Frontend.Activities.Delivery;
using Frontend.Activities.DigitalOrdering;
using Modules.GiftCertificates;
using BackendLibrary;
using Frontend.Utils.Androidextensions;
using Frontend.Activities;

namespace Modules.PaymentProcessing
{
    public class PaymentFrontend : IPaymentFrontend
    {
        public void ShowAddNewBankCardScreen()
        {
            var context = LpApplication.ScreenController.Context;
            var intent = new Intent(context, typeof(BankCardInputInformationActivity));
            context.StartActivity(intent);
        }

        public void UpdatePaymentButtonText()
        {
            // The type check makes this a no-op when the current screen is not a checkout view,
            // for example after the user has left checkout.
            if (LpApplication.ScreenController.Context is IViewCheckout)
            {
                (LpApplication.ScreenController.Context as IViewCheckout).UpdatePaymentButtonText();
            }
        }

        public void UpdateCheckoutFieldValue(CheckoutField field)
        {
            if (LpApplication.ScreenController.Context is IViewCheckout)
            {
                (LpApplication.ScreenController.Context as IViewCheckout).UpdateCheckoutFieldValue(field);
            }
        }

        public void SelectPaymentMethod()
        {
            (LpApplication.ScreenController.Context as Activity)?.RunOnUiThread(() =>
            {
                (LpApplication.ScreenController.Context as IViewCheckout)?.SelectPaymentMethod();
            });
        }

        public void OpenPaymentProcessingWebPage(string html, string url = null)
        {
            var context = LpApplication.ScreenController.Context;
            var intent = new Intent(context, typeof(PaymentProcessingWebActivity));
            intent.PutExtra("PAGE_CONTENT", html);
            // The URL extra is added even when url keeps its null default.
            intent.PutExtra("PAGE_URL", url);
            context.StartActivity(intent);
        }

        public void ShowEditSumScreen()
        {
            var context = LpApplication.ScreenController.Context;
            var intent = new Intent(context, typeof(Frontend.Activities.LpKeyboardActivity));
            intent.PutExtra("TitleKey", PaymentModule.Instance.EditSumScreenHeader);
            intent.PutExtra("Keyboardtype", 0);
            context.StartActivity(intent);
        }

        public void ShowCheckoutScreen(BasePaymentModel.PaymentTypes type)
        {
            var context = LpApplication.ScreenController.Context;
            Intent intent = null;
            // Payment types with no case leave intent null, so no screen opens. PublicUtilities
            // and NvServiceOrder share the billing checkout.
            switch (type)
            {
                case BasePaymentModel.PaymentTypes.Donation:
                    intent = new Intent(context, typeof(DonationChekoutActivity));
                    break;
                case BasePaymentModel.PaymentTypes.BuyCertificate:
                    intent = new Intent(context, typeof(GiftCertificateChekoutActivity));
                    break;
                case BasePaymentModel.PaymentTypes.PublicUtilities:
                case BasePaymentModel.PaymentTypes.NvServiceOrder:
                    intent = new Intent(context, typeof(BillingCheckoutActivity));
                    break;
                case BasePaymentModel.PaymentTypes.DeliveryOrder:
                    intent = new Intent(context, typeof(DeliveryCheckoutActivity));
                    break;
                case BasePaymentModel.PaymentTypes.DigitalOrdering:
                    intent = new Intent(context, typeof(DigitalOrderingCheckoutActivity));
                    break;
            }

            if (intent != null)
            {
                context.StartActivity(intent);
            }
        }

        public void ShowPaymentStatusScreen(string message, Action action, bool success)
        {
            // If no dialog can be shown now, the action runs at once so the caller's follow-up
            // still happens; message and success are then dropped.
            if (!LpBackend.Instance.Frontend.CanShowDialogNow())
            {
                action();
                return;
            }

            PaymentDialogSucceededStatusFragment.NewInstance(message, success, action).ShowFragment();
        }

        public void ShowPaymentMethods(PaymentMethod lastMethod)
        {
            // lastMethod is not used; the list dialog opens the same way every time.
            PaymentListDialogFragment.NewInstance().ShowFragment();
        }

        public void ShowPaymentMethodsProfile()
        {
            var context = LpApplication.ScreenController.Context;
            var intent = new Intent(context, typeof(MethodsProfileActivity));
            context.StartActivity(intent);
        }

        public bool IsAndroidPayAvailable()
        {
            // Only the OS version is checked: any device at API level 10 (GingerbreadMr1) or above
            // returns true.
            return Build.VERSION.SdkInt >= BuildVersionCodes.GingerbreadMr1;
        }

        public bool IsApplePayAvailable()
        {
            // On this platform Apple Pay is never reported as available.
            return false;
        }

        public void UpdatePaymentMethodsList()
        {
            var context = LpApplication.ScreenController.Context;
            // This is the same no-op pattern: screens that cannot refresh a payment method list
            // are skipped.
            if (context is IListUpdateble)
            {
                (context as IListUpdateble).UpdatePaymentMethodsList();
            }
        }
    }
}
