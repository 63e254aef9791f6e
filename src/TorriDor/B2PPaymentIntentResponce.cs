/*
 * Handles a B2P payment-intent response: ParsePaymentInfo fills the currency, sector, signature
 * and order id from the server XML, and Proceed then uses them to charge a card. Proceed picks one
 * of three paths by the card state and sends a request through B2PServerRequester when one is
 * needed. It then maps the string result to a status-polling task, to an error message with a
 * reset of the payment model, or to a web page to open.
 */
using System;
using System.Xml.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus;
using BackendLibrary.LogFolder;

namespace TorriDor
{
    public class B2PPaymentIntentResponce : BasePaymentIntentResponce
    {
        public int CurrencyId { get; set; }
        public int SectorId { get; set; }
        public string Signature { get; set; }
        public B2PPaymentIntentResponce(string responseString) : base(responseString)
        {
           
        }

        /// <summary>
        /// Each element must be present, or reading Value throws NullReferenceException; the three
        /// numeric fields must parse as Int32, or Convert throws FormatException.
        /// </summary>
        public override void ParsePaymentInfo(XElement paymentInfo)
        {
            CurrencyId = Convert.ToInt32(paymentInfo.Element("currency-id").Value);
            SectorId = Convert.ToInt32(paymentInfo.Element("sector-id").Value);
            Signature = paymentInfo.Element("signature").Value;
            OrderId = Convert.ToInt32(paymentInfo.Element("order-id").Value);
        }

        public override async void Proceed(BankCard _card, bool _needToRememberCard, decimal amount, decimal fee, string _cvv, string _pan, string _name, int _month, int _year)
        {
            // A saved card that needs no 3-D Secure sends no request here and goes straight to the
            // payment-status task, passing true where the other path passes _needToRememberCard.
            if (_card != null && _card.KnownCard && !_card.Need3DS)
            {
                LpLogger.LOG_I("Will pay with known card with no 3ds");
                Engine.ScheduleTaskImmediately(new GetPaymentStatusTask(true));
                return;
            }

            string result = "";

            // With the early return above, every card state reaches one of these two branches, so
            // result always comes from a request.
            if (_card == null || !_card.KnownCard)
            {
                LpLogger.LOG_I("Will pay with unknown card");
                // Spaces are stripped from the card number, and a missing name is sent as
                // "CARDHOLDER".
                result = await B2PServerRequester.DoRequestWithUnknownCard(SectorId, OrderId, amount, fee, CurrencyId, Signature, _cvv, _pan.Replace(" ", ""), _name ?? "CARDHOLDER", _month, _year);
            }
            else if(_card.Need3DS)
            {
                LpLogger.LOG_I("Will pay with known card with 3ds");
                result = await B2PServerRequester.DoRequestWith3DSCard(SectorId, OrderId, amount, fee, CurrencyId, Signature, _cvv, _card.Token);
            }

            // Null and "ERROR_STATUS_CODE" look the same to the user: the loader is hidden, an
            // error message is shown and the payment model is reset; they differ only in log and
            // analytics text.
            if (result == null)
            {
	            LpLogger.LOG_W("Got null result from B2P server:");
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateOkMessage(PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR);
                PaymentModule.Instance.PaymentProcessingModel.Reset();
                Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("Got null result from B2P server");
            }
            else if (result == "SUCCESS")
            {
                LpLogger.LOG_I("Got result from B2P server: OK");

                Engine.ScheduleTaskImmediately(new GetPaymentStatusTask(_needToRememberCard));
            }
            else if (result == "ERROR_STATUS_CODE")
            {
                LpLogger.LOG_W("Got result from B2P server: ErrorStatusCode");
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateOkMessage(PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR);
                PaymentModule.Instance.PaymentProcessingModel.Reset();
                Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("Got ErrorStatusCode result from B2P server");
            }
            else
            {
                // Any string other than the two codes above is treated as HTML content and passed
                // to the payment web page with a null URL.
                LpLogger.LOG_I("Got result from B2P server: HTML to open");

                LpBackend.Instance.Frontend.HideLoadingIndicator();
                PaymentModule.Instance.Frontend.OpenPaymentProcessingWebPage(result, null);
            }
        }
    }
}
