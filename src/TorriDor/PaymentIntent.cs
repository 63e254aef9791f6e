/*
 * Drives one payment for an IObjectForPayment. The constructor takes the object's payment model
 * and clears any selected gift certificate. InitPaymentProcess loads gate settings and synced
 * cards, builds the method list and opens the edit-sum or checkout screen. Pay runs later: free
 * amounts, courier methods and the default gate run the object's before and after tasks directly.
 * Real payments set callbacks on the model and hand off to SelectCardForPayment, so Pay's result
 * only says processing was started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Media;
using Android.OS;
using Android.Service.CarrierMessaging;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;
using BackendLibrary.Backend.UnitOfWorkFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;

namespace TorriDor {
    public class PaymentIntent {
        public IObjectForPayment ObjectForPayment { get; set; }
        public BasePaymentModel PaymentProcessingModel { get; set; }

        public PaymentIntent(IObjectForPayment objectForPayment) {
            ObjectForPayment = objectForPayment;
            PaymentProcessingModel = objectForPayment.GetPaymentModel();

            if (GiftCertificatesModule.IsInitialized()) {
                GiftCertificatesModule.Instance.ClearSelectedGiftCertificate();
            }
        }

        /// <summary>
        /// The loading indicator covers only gate loading and method listing, and both finish
        /// before any screen opens.
        /// </summary>
        internal async System.Threading.Tasks.Task<bool> InitPaymentProcess() {
            LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
            var paymentGateTask = await GetPaymentGateSettings();
            var paymentMethods = GetPaymentMethodsForObject();
            LpBackend.Instance.Frontend.HideLoadingIndicator();

            // Stops when gate settings failed, or when no methods were found on a Best2Pay or
            // YandexMoney gate; an empty list on other gates still proceeds. It returns the gate
            // result, so a stop on an empty list with loaded settings returns true after showing
            // the message.
            if (!paymentGateTask || (paymentMethods == null || paymentMethods.Count == 0)
                && (PaymentProcessingModel.PaymentGate == BasePaymentModel.Gate.Best2Pay || PaymentProcessingModel.PaymentGate == BasePaymentModel.Gate.YandexMoney)) {

                LpLogger.LOG_W("Cannot init payment process because gate info is not available or no payment methods");
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
                return paymentGateTask;
            }

            // An editable sum gets the edit screen. Otherwise the checkout lines are built first,
            // because the checkout screen shows them.
            if (ObjectForPayment.IsSumEditable()) {
                PaymentModule.Instance.Frontend.ShowEditSumScreen();
            } else {
                ObjectForPayment.InitCheckoutStructure();
                PaymentModule.Instance.Frontend.ShowCheckoutScreen(PaymentProcessingModel.Type);
            }

            return paymentGateTask;
        }

        /// <summary>
        /// A null method list means no gate is needed: the gate is set to Default and the method
        /// succeeds without a request. Otherwise the gate settings request must succeed, and then
        /// saved bank cards are synced so the method list can include them.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> GetPaymentGateSettings() {
            if (ObjectForPayment.GetPaymentMethodsTypes() == null) {
                PaymentProcessingModel.PaymentGate = BasePaymentModel.Gate.Default;
                return true;
            }
            var responseResult = await new GateSettingsTask(PaymentProcessingModel).Execute();
            if (responseResult.Result) {
                await PaymentModule.Instance.SyncBankCards();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Entries are added in this order: saved cards, Apple Pay, Android Pay, the new-card
        /// entry, courier card, courier cash. Wallet entries also need frontend availability, and
        /// the new-card entry depends only on the gate. A null types list gives a single Default
        /// entry.
        /// </summary>
        internal List<PaymentMethod> GetPaymentMethodsForObject() {
            var result = new List<PaymentMethod>();
            var paymentMethodTypes = ObjectForPayment.GetPaymentMethodsTypes();
            if (paymentMethodTypes == null) {
                result.Add(new PaymentMethod(PaymentMethod.Types.Default));
            } else {

                if (paymentMethodTypes.Contains(PaymentMethod.Types.BankCardApp)
                    && PaymentModule.Instance.BankCards != null) {

                    foreach (var card in PaymentModule.Instance.BankCards) {
                        result.Add(new PaymentMethod(card));
                    }

                }


                if (paymentMethodTypes.Contains(PaymentMethod.Types.ApplePay) 
                    && PaymentModule.Instance.Frontend.IsApplePayAvailable()) {
                    result.Add(new PaymentMethod(PaymentMethod.Types.ApplePay));
                }

                if (paymentMethodTypes.Contains(PaymentMethod.Types.AndroidPay) 
                    && PaymentModule.Instance.Frontend.IsAndroidPayAvailable()) {
                    result.Add(new PaymentMethod(PaymentMethod.Types.AndroidPay));
                }
                                
                if (PaymentProcessingModel.PaymentGate == BasePaymentModel.Gate.Best2Pay || PaymentProcessingModel.PaymentGate == BasePaymentModel.Gate.YandexMoney) {
                    result.Add(new PaymentMethod(PaymentMethod.Types.AddNewCardB2PYD));
                }
                
                if (paymentMethodTypes.Contains(PaymentMethod.Types.BankCardCourier)) {
                    result.Add(new PaymentMethod(PaymentMethod.Types.BankCardCourier));
                }


                if (paymentMethodTypes.Contains(PaymentMethod.Types.CacheCourier)) {
                    result.Add(new PaymentMethod(PaymentMethod.Types.CacheCourier));
                }
            }

            // Runs after the list is built; the returned list is not passed to it.
            PaymentModule.Instance.UpdatePaymentMethods();

            return result;
        }

        /// <summary>
        /// The total comes from the model when the sum is editable, otherwise from the object.
        /// Example with a minimum of 5: 3 is refused with a popup, 0 skips payment, and 7 goes on.
        /// </summary>
        public async System.Threading.Tasks.Task<bool> Pay() {
            var totalSum = ObjectForPayment.IsSumEditable() ? PaymentProcessingModel.Amount : ObjectForPayment.GetPaymentAmount();

            if (totalSum < PaymentModule.Instance.PPServerGateMinAmount && totalSum > 0) {
                LpBackend.Instance.Frontend.ShowPopup(I18N.DELIVERY_UNVAILABLE_MINIMAL_ORDER(PaymentModule.FormatAmount(PaymentModule.Instance.PPServerGateMinAmount)));
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                return false;
            }

            var currentPaymentMethod = PaymentModule.Instance.LastPaymentMethod;
            // On the no-payment path the before tasks must succeed; the after tasks then run at
            // once, and their result is returned.
            if (totalSum <= 0 || currentPaymentMethod.Type == PaymentMethod.Types.BankCardCourier ||
                currentPaymentMethod.Type == PaymentMethod.Types.CacheCourier ||
                (currentPaymentMethod.Type == PaymentMethod.Types.Default && PaymentModule.Instance.Gate == BasePaymentModel.Gate.Default)) {
                //free item or cache or card

                LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                var success = await ObjectForPayment.ExecuteTasksBeforePayment();
                if (!success) {
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    return false;
                }

                var result = await ObjectForPayment.ExecuteTasksAfterPayment();
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                return result;
            }

            // A Default method on a non-Default gate means the user has not chosen a payment
            // method.
            if (currentPaymentMethod.Type == PaymentMethod.Types.Default && PaymentModule.Instance.Gate != BasePaymentModel.Gate.Default) {
                MessagesConstructor.CreateOkMessage(PaymentTexts.SELECT_PAYMENT_METHOD_ERROR);
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                return false;
            }

            //Payment was required
            PaymentProcessingModel.Amount = totalSum;
            // These callbacks are stored on the model, and this method never calls them itself; a
            // failure shows its message and hides the indicator.
            PaymentProcessingModel.FailedAction = new Action<string>((obj) => {
                MessagesConstructor.CreateOkMessage(obj);
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            });

            if (ObjectForPayment.NeedToExecuteTasksAfterPayment()) {
                PaymentProcessingModel.AfterPaymentActions = async () => {
                    await ObjectForPayment.ExecuteTasksAfterPayment();
                };
            }

            // Before tasks are attached whatever NeedToExecuteTasksAfterPayment returns, and this
            // wrapper discards their bool result.
            PaymentProcessingModel.BeforePaymentActions = async () => {
                await ObjectForPayment.ExecuteTasksBeforePayment();
            };

            //Now, the paymentProcess depends on selected payment method type
            switch (currentPaymentMethod.Type) {
            // Saved cards pay by their server id, wallets by the model's wallet card id. The
            // new-card entry selects card -1 only on YandexMoney and does nothing here on
            // Best2Pay. Other types match no case, and Pay still returns true.
            case PaymentMethod.Types.BankCardApp:
                var card = currentPaymentMethod.GetCard();

                SelectCardForPayment(card.BankCardId);
                break;
            case PaymentMethod.Types.ApplePay:
            case PaymentMethod.Types.AndroidPay:
                SelectCardForPayment(PaymentProcessingModel.AppleOrAndroidServerCardId);
                break;
            case PaymentMethod.Types.AddNewCardB2PYD:
                if (PaymentProcessingModel.PaymentGate == BasePaymentModel.Gate.YandexMoney) {
                    SelectCardForPayment(-1);
                }
                break;

            }

            return true;
        }

        /// <summary>
        /// Pay does not await this, so Pay returns before payment completes. On Best2Pay a matched
        /// card flagged Need3DS shows the 3-D Secure message instead of paying; otherwise a
        /// PaymentIntentTask runs with the match, which is null if no card matched. YandexMoney
        /// always runs that task, and id -1 matches no saved card. Other gates run MakePaymentTask
        /// by id and show its Value as a message on failure.
        /// </summary>
        private async void SelectCardForPayment(int cardId) {
            Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_KNOWN_CARD_SELECTED();
            switch (PaymentProcessingModel.PaymentGate) {
            case BasePaymentModel.Gate.Best2Pay:
                var cardForPayment = PaymentModule.Instance.BankCards.FirstOrDefault(arg => arg.BankCardId == cardId);
                if (cardForPayment != null && cardForPayment.Need3DS) {
                    MessagesConstructor.CreateNeed3DSMessage(cardForPayment);

                } else {
                    LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                    var paymentSuccess = await new PaymentIntentTask(cardForPayment).ExecuteTask();
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                }
                break;
            case BasePaymentModel.Gate.YandexMoney:
                LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                var cardForPayment2 = PaymentModule.Instance.BankCards.FirstOrDefault(arg => arg.BankCardId == cardId);

                var paymentSuccess2 = await new PaymentIntentTask(cardForPayment2).ExecuteTask();
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                break;
            default:
                LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT);
                var paymentResult = await new MakePaymentTask(cardId).Execute();
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                if (!paymentResult.Result) {
                    MessagesConstructor.CreateOkMessage(paymentResult.Value);
                }
                break;
            }
        }
    }
}
