/*
 * Pays with a saved bank card through the payment server and then hands the outcome to a status
 * poll. Execute runs the payment object's pre-payment tasks and builds the request from the
 * payment model and the engine's client ids. It then posts the request to make-payment and reads
 * the status attribute of the reply. An accepted payment stores its ids in the model and schedules
 * GetPaymentStatusTask, while every failure path returns a ResponseResult with success false and a
 * text for the user.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus;
using BackendLibrary.Backend.PaymentProcessing.PaymentIntent;
using BackendLibrary.LogFolder;
using TorriDor;

namespace BackendLibrary.Backend.UnitOfWorkFolder
{
    /// <summary>
    /// Оплата сохранённой картой через шлюзы без страницы банка (Stripe, UsaEpay, Payeezy, Vantiv, заглушка):
    /// задачи перед оплатой, запрос make-payment (тело как у payment-intent), затем статус платежа (get-payment-status).
    /// Ответ: &lt;make-payment-result status="SUCCEEDED|IN_PROGRESS|NOT_ALLOWED|ERROR" order-id="" payment-id=""&gt;&lt;message&gt;...&lt;/message&gt;
    /// </summary>
    public class MakePaymentTask : IPaymentProcessingTask
    {
        private readonly int _bankCardId;

        public MakePaymentTask(int bankCardId)
        {
            _bankCardId = bankCardId;
        }

        public async Task<ResponseResult> Execute()
        {
            var model = PaymentModule.Instance.PaymentProcessingModel;

            // If the pre-payment tasks fail, no request is sent and the generic server-error text
            // is returned.
            if (!await PaymentModule.Instance.PaymentObject.ExecuteTasksBeforePayment())
            {
                return new ResponseResult(false, PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR);
            }

            var request = new PaymentIntentRequest
            {
                ClientLogin = Engine.Instance.Model.ClientId,
                PublicClientId = Engine.Instance.Model.PublicId,
                PurchaseAmount = model.Amount,
                BankCardId = _bankCardId,
                HandlerType = model.HandlerType,
                Handler = model.Handler
            };
            // The fee goes into the request only when the model shows the commission.
            if (model.NeedToShowComission())
            {
                request.Fee = model.GetCommissionOnlyAmount();
            }

            var response = await PPServerRequester.SendPostRequest(request.Generate(), "make-payment", "result");
            if (string.IsNullOrWhiteSpace(response))
            {
                Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("MakePayment: no response");
                return new ResponseResult(false, PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR);
            }

            var root = XDocument.Load(new StringReader(response)).Root;
            var status = root.GetAttributeValue("status");
            var message = root.Element("message") != null ? root.GetCData("message") : null;
            LpLogger.LOG_I("Got " + status + " from PPS on make-payment");

            // IN_PROGRESS counts as accepted just like SUCCEEDED, and the final outcome is left to
            // GetPaymentStatusTask, so PaymentId and OrderId are set before it is scheduled.
            if (status == "SUCCEEDED" || status == "IN_PROGRESS")
            {
                model.PaymentId = Convert.ToInt32(root.GetAttributeValue("payment-id"));
                model.OrderId = Convert.ToInt32(root.GetAttributeValue("order-id"));
                Engine.ScheduleTaskImmediately(new GetPaymentStatusTask(true));
                return new ResponseResult(true, message);
            }

            Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("MakePayment: " + status);
            // Any other status, including NOT_ALLOWED, ERROR or a missing attribute, is a failure;
            // the server's message is shown when it has text, otherwise the generic server-error
            // text.
            return new ResponseResult(false, string.IsNullOrWhiteSpace(message) ? PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR : message);
        }
    }
}
