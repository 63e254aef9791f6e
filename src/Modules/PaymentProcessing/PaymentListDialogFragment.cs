/*
 * Dialog that lets the user pick the payment method for the current payment object. It fills a
 * radio group through a PaymentList, adds an add-new-card row when the module asks for one, and
 * closes after either action.
 */
using Frontend.Customviews;
using Frontend.Messages;
using TorriDor;
using static TorriDor.PaymentModule;

namespace Modules.PaymentProcessing
{
    public class PaymentListDialogFragment : AbstactChooserDialogFragment
    {
        public static PaymentListDialogFragment NewInstance() { return new PaymentListDialogFragment(); }

        protected override string TitleDialog
        {
            get
            {
                return PaymentTexts.SELECT_PAYMENT_METHOD;
            }
        }

        protected override void InitList(Android.Content.Context context, CustomRadioGroup radioGroup)
        {
            var paymentList = new PaymentList(context);

            paymentList.SetupRadioButtons(radioGroup, PaymentModule.Instance.GetPaymentMethodsForObject());

            if (PaymentModule.Instance.NeedToShowAddNewCardButton())
            {
                paymentList.InflateAddNewCard(RootLayout as Android.Views.ViewGroup);
            }

            // The add-card handler is attached even when the row was not inflated; the dialog
            // closes after PaymentModule has been told.
            paymentList.ClickAddNewCard += () =>
            {
                PaymentModule.Instance.OnClickedAddNewBankCard();
                Dismiss();
            };

            // The choice is stored in PaymentModule before dismissal; the checkout screen reads it
            // again in OnResume.
            paymentList.SelectedPaymentMethod += (PaymentMethod method) =>
            {
                PaymentModule.Instance.SetCurrentPaymentMethod(method);
                Dismiss();
            };
        }
    }
}
