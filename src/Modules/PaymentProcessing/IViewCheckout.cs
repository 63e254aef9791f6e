/*
 * Checkout view hooks that refresh one field, select a payment method and relabel the pay button.
 */
using TorriDor;

namespace Modules.PaymentProcessing
{
    public interface IViewCheckout
    {
        void UpdateCheckoutFieldValue(CheckoutField field);

        void SelectPaymentMethod();

        void UpdatePaymentButtonText();
    }
}
