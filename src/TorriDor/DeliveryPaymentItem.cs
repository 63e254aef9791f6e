/*
 * Supplies the delivery-cart order to the payment flow as an IObjectForPayment. The amount is the
 * menu total scaled by the partner multiplier, and the payment model is built from OrderId and
 * that amount. Checkout shows a single Total line. Before payment it sends the delivery order;
 * after payment it empties the cart and shows a success screen that leads back to the main screen.
 */
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using System;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.TasksFolder;

namespace TorriDor
{
    public class DeliveryPaymentItem : IObjectForPayment {

        public int OrderId { get; set; }

        public DeliveryPaymentItem() { 
        }

       #region IObjectForPayment implementation

        /// <summary>
        /// The payment methods are the menu's own options list, as held by the engine model.
        /// </summary>
        public System.Collections.Generic.List<PaymentMethod.Types> GetPaymentMethodsTypes() {
            return Engine.Instance.Model.Menu.PaymentOptions;
        }

        /// <summary>
        /// Runs the menu total and the partner multiplier through
        /// PurchaseAmount.IncreaseCurrencyRanc, then converts the result to decimal using invariant
        /// culture.
        /// </summary>
        public decimal GetPaymentAmount() {
            return Convert.ToDecimal(PurchaseAmount.IncreaseCurrencyRanc(Engine.Instance.Model.Menu.TotalPrice(), Engine.Instance.Model.PartnerInfo.Multiplier),
                System.Globalization.CultureInfo.InvariantCulture);
        }

        public BasePaymentModel GetPaymentModel() {
            return new DeliveryPaymentModel(OrderId, GetPaymentAmount());
        }

        /// <summary>
        /// Shows the loading indicator and leaves it up for ExecuteTasksAfterPayment or the caller
        /// to hide. The result is the delivery-order task's success.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> ExecuteTasksBeforePayment() {
            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);

            return await new SendDeliveryOrderTask().ExecuteTask();
        }

        public async System.Threading.Tasks.Task<bool> ExecuteTasksAfterPayment() {
            LpBackend.Instance.Frontend.HideLoadingIndicator();

            // The cart is emptied here, and again when the status screen's callback runs before
            // the main screen is shown.
            LpBackend.Instance.Menu.SetDeliveryCartEmpty();
            PaymentModule.Instance.Frontend.ShowPaymentStatusScreen(I18N.DELIVERY_SUCCESS, () => {
                LpBackend.Instance.Menu.SetDeliveryCartEmpty();
                LpBackend.Instance.Frontend.ShowMainScreen();
            }, true);
            return true;
        }

        /// <summary>
        /// Returning true makes PaymentIntent.Pay attach ExecuteTasksAfterPayment as the model's
        /// after-payment action.
        /// </summary>
        public bool NeedToExecuteTasksAfterPayment() {
            return true;
        }


        public string GetDescription() {
            return "";
        }

        public bool IsSumEditable() {
            return false;
        }
        public bool NeedToShowDot() {
            return false;
        }
        /// <summary>
        /// The list is rebuilt on each call, and Total takes a fresh GetPaymentAmount.
        /// </summary>
        public void InitCheckoutStructure() {
            CheckoutStructure = new System.Collections.Generic.List<CheckoutField>();
            CheckoutStructure.Add(new CheckoutField(CheckoutField.CheckoutFieldTypes.Total, I18N.DO_TOTAL, GetPaymentAmount()));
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
