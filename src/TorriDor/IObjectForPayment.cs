/*
 * Describes something to be paid for: its amount, allowed payment methods, checkout fields and tip
 * options, plus asynchronous steps run before and after the payment.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TorriDor
{
    public interface IObjectForPayment
    {
        List<PaymentMethod.Types> GetPaymentMethodsTypes();

        List<CheckoutField> CheckoutStructure { get; set; }

        decimal GetPaymentAmount();

        int DefaultTip { get; }

        List<int> Tips { get; }

        BasePaymentModel GetPaymentModel();

        /// <summary>
        /// Returns Task&lt;bool&gt;, so callers await a success flag;
        /// NeedToExecuteTasksAfterPayment tells whether the after-payment step applies.
        /// </summary>
        Task<bool> ExecuteTasksBeforePayment();

        Task<bool> ExecuteTasksAfterPayment();

        bool NeedToExecuteTasksAfterPayment();

        string GetDescription();

        bool IsSumEditable();

        bool NeedToShowDot();

        void InitCheckoutStructure();

        void OnTipPercentChanged(int percent);

        /// <summary>
        /// text is passed by ref, so the implementation can replace the caller's string.
        /// </summary>
        void TipPercentIncreaseClick(ref string text);

        void TipPercentDecreaseClick(ref string text);
    }
}
