/*
 * Submits the current delivery order to the server and returns whether the server accepted it. It
 * is awaited directly rather than derived from Task, and it handles its own failures. Any
 * exception, from building the request to applying the reply, is swallowed after a "function
 * unavailable" message, and the method returns false. On acceptance, the order id goes to two
 * analytics events and onto the payment object.
 */
using System;
using System.Globalization;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.Utils.i18n;
using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SendDeliveryOrderTask
    {
        public async System.Threading.Tasks.Task<bool> ExecuteTask()
        {
            try
            {
                var addDeliveryOrderRequest = new AddDeliveryOrderRequest();
                var requestToServer = addDeliveryOrderRequest.GenerateRequestAndCatchExceptions();
                if (string.IsNullOrWhiteSpace(requestToServer))
                    throw new LpEmptyRequestException();
                var responseFromServer = await ServerRequester.SendPostRequest(requestToServer, "add-delivery-order", 1);
                if (string.IsNullOrWhiteSpace(responseFromServer))
                    throw new LpNoResponseException();
                var deliveryOrderResponse = new AddDeliveryOrderResponse(responseFromServer);
                
                // Applying the reply, hiding the loader and scheduling an immediate model save all
                // happen under Model.Lock.
                lock (Model.Lock)
                {
                    ApplyResponseToModel(deliveryOrderResponse);
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                    Engine.ScheduleSaveModelImmediately();
                }
                // A rejected order returns false here after its result text has been shown, which
                // is separate from the catch path.
                return deliveryOrderResponse.Accepted;
            }
            catch 
            {
                MessagesConstructor.CreateOkMessage(I18N.SORRY_FUNCTION_UNVAILABLE);
            }

            return false;
        }

        private void ApplyResponseToModel(AddDeliveryOrderResponse response)
        {
            if (response.Accepted)
            {
                // The sum is the menu total passed through IncreaseCurrencyRanc with the partner
                // multiplier, then converted to a decimal with the invariant culture. The same
                // value is computed again for the second event.
                Engine.Instance.Analytics.CUSTOM_EVENT("SUBMIT_ORDER", 
                    new AnalyticsOption("order_id", response.OrderId), 
                    new AnalyticsOption("sum", Convert.ToDecimal(PurchaseAmount.IncreaseCurrencyRanc(Engine.Instance.Model.Menu.TotalPrice(), Engine.Instance.Model.PartnerInfo.Multiplier), CultureInfo.InvariantCulture)));

                ((DeliveryPaymentItem) PaymentModule.Instance.PaymentObject).OrderId = response.OrderId;
                
                // Logged only after the order id is stored on the payment object. If the cast to
                // DeliveryPaymentItem fails, this event is skipped and the caller's catch shows
                // the unavailable message.
                Engine.Instance.Analytics.CUSTOM_EVENT("ORDER_COMPLETED", 
                    new AnalyticsOption("order_id", response.OrderId),
                    new AnalyticsOption("sum", Convert.ToDecimal(PurchaseAmount.IncreaseCurrencyRanc(Engine.Instance.Model.Menu.TotalPrice(), Engine.Instance.Model.PartnerInfo.Multiplier), CultureInfo.InvariantCulture)));
            }
            else
            {
                MessagesConstructor.CreateOkMessage(response.ResultText);
            }
        }
    }
}
