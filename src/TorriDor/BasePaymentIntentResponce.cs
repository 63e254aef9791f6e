/*
 * Turns the processing server's payment-intent reply into typed fields. Parse reads the status and
 * the order and payment ids from the root element. It then passes the payment-info child, when
 * there is one, to the subclass through ParsePaymentInfo. Proceed is left to the subclass and
 * takes the card details, amount and fee.
 */
using System;
using System.Xml.Linq;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;

namespace TorriDor
{
    /// <summary>
    /// Ответ сервера процессинга на payment-intent:
    /// &lt;payment-intent-result status="SUCCEEDED|REQUIRES_CONFIRMATION|ERROR" order-id="" payment-id=""&gt;&lt;payment-info&gt;...&lt;/payment-info&gt;
    /// Данные шлюза (payment-info) разбирает наследник для своего шлюза.
    /// </summary>
    public abstract class BasePaymentIntentResponce : Response
    {
        public enum PaymentIntentStatus
        {
            Error,
            Succeeded,
            RequiresConfirmation
        }

        public PaymentIntentStatus Status { get; set; }

        public int OrderId { get; set; }

        public int PaymentId { get; set; }

        protected BasePaymentIntentResponce(string responseString) : base(responseString)
        {
        }

        public override void Parse()
        {
            // Any status text other than the two known ones falls to Error, so callers must treat
            // Error as the catch-all.
            switch (RootElement.GetAttributeValue("status"))
            {
                case "SUCCEEDED":
                    Status = PaymentIntentStatus.Succeeded;
                    break;
                case "REQUIRES_CONFIRMATION":
                    Status = PaymentIntentStatus.RequiresConfirmation;
                    break;
                default:
                    Status = PaymentIntentStatus.Error;
                    break;
            }

            // A non-numeric attribute makes Convert.ToInt32 throw a FormatException, which leaves
            // Status already set but the ids unset.
            OrderId = Convert.ToInt32(RootElement.GetAttributeValue("order-id"));
            PaymentId = Convert.ToInt32(RootElement.GetAttributeValue("payment-id"));

            XElement paymentInfo = RootElement.Element("payment-info");
            // Without a payment-info child the subclass hook is skipped, so the gateway fields
            // keep their defaults.
            if (paymentInfo != null)
            {
                ParsePaymentInfo(paymentInfo);
            }
        }

        public abstract void ParsePaymentInfo(XElement paymentInfo);

        public abstract void Proceed(BankCard _card, bool _needToRememberCard, decimal amount, decimal fee, string _cvv, string _pan, string _name, int _month, int _year);
    }
}
