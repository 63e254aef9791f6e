/*
 * Payment object for a service payment with a caller-set Amount, payable only by a saved in-app
 * bank card. Its model is an NvServicePaymentModel built from this item. The checkout lines are
 * read from PaymentModule's current processing model rather than from this item's fields. Nothing
 * runs before payment, and it reports that after-payment tasks are not needed.
 */
using BackendLibrary;
using BackendLibrary.Utils.i18n;

namespace TorriDor {
    public class NvServicePaymentItem : IObjectForPayment {

        public string TechName { get; set; }

        public string AccountNumber { get; set; }

        public string CustomHeader { get; set; }

        public int DeliveryOrderId { get; set; }

        public decimal Amount { get; set; }

        public decimal FeePercent { get; set; }

        public NvServicePaymentItem() { }

        #region IObjectForPayment implementation

        public System.Collections.Generic.List<PaymentMethod.Types> GetPaymentMethodsTypes() {
            // Only BankCardApp is offered, so PaymentIntent lists just the saved cards, plus a
            // new-card entry on Best2Pay or YandexMoney gates.
            return new System.Collections.Generic.List<PaymentMethod.Types> { PaymentMethod.Types.BankCardApp};
        }

        public decimal GetPaymentAmount() {
            return Amount;
        }

        public BasePaymentModel GetPaymentModel() {
            return new Modules.Billing.NvServicePaymentModel(this);
        }

        /// <summary>
        /// Always succeeds, because no work is done before payment.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExecuteTasksBeforePayment() {
            var success = true;

            return success;
        }

        /// <summary>
        /// Hides the loading indicator and shows the success status screen, whose callback goes to
        /// the main screen. NeedToExecuteTasksAfterPayment is false, so Pay does not attach this as
        /// an after-payment action. Pay's no-payment path still calls it directly.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExecuteTasksAfterPayment() {
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(PaymentTexts.PAYMENT_PROCESS_SUCCESS_HEADER, () => {
                LpBackend.Instance.Frontend.ShowMainScreen();
            }, true);
            return true;
        }

        public bool NeedToExecuteTasksAfterPayment() {
            return false;
        }

        public string GetDescription() {
            return null;
        }

        public bool IsSumEditable() {
            return false;
        }

        public bool NeedToShowDot() {
            return false;
        }

        /// <summary>
        /// Reads PaymentModule.Instance.PaymentProcessingModel, so that model must be set before
        /// this runs. With a positive Commission the lines are commission, amount to pay, then
        /// total; otherwise only the total appears. Total is GetCommissionAmount in both cases.
        /// </summary>
        public void InitCheckoutStructure() {
            CheckoutStructure = new System.Collections.Generic.List<CheckoutField>();
            if (PaymentModule.Instance.PaymentProcessingModel.Commission > 0) {
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.DeliveryFee,  BackendLibrary.Utils.i18n.I18N.COMMISSION_VALUE, PaymentModule.Instance.PaymentProcessingModel.GetCommissionOnlyAmount()));
                CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Subtotal,  BackendLibrary.Utils.i18n.I18N.NEED_TO_PAY_VALUE, PaymentModule.Instance.PaymentProcessingModel.Amount));
            }
            CheckoutStructure.Add(new CheckoutField (CheckoutField.CheckoutFieldTypes.Total,  BackendLibrary.Utils.i18n.I18N.DO_TOTAL, PaymentModule.Instance.PaymentProcessingModel.GetCommissionAmount()));
        }

        public void OnTipPercentChanged(int percent) {
        }

        public void TipPercentIncreaseClick(ref string text) {
        }

        public void TipPercentDecreaseClick(ref string text) {
        }

        public System.Collections.Generic.List<CheckoutField> CheckoutStructure { get; set; }

        public int DefaultTip {
            get {
                return 0;
            }
        }

        public System.Collections.Generic.List<int> Tips {
            get {
                return null;
            }
        }
        #endregion

    }
}
