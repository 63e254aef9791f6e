/*
 * Handles a Yandex.Money payment-intent response: ParsePaymentInfo stores the shop and order
 * fields from the server XML, and Proceed builds a cashdesk URL from them and opens it in the
 * payment web page.
 */
using System.Globalization;
using System.Xml.Linq;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.PaymentProcessing.GetPaymentStatus;
using BackendLibrary.LogFolder;

namespace TorriDor
{
    public class YandexMoneyPaymentIntentResponce : BasePaymentIntentResponce
    {
        public string ShopId { get; set; }
        public string Scid { get; set; }
        public string CustomerNumber { get; set; }
        public string PaymentType { get; set; }
        public string OrderNumber { get; set; }

        public YandexMoneyPaymentIntentResponce(string responseString) : base(responseString)
        {
            
        }

        /// <summary>
        /// All five elements must exist, or reading Value throws NullReferenceException; the values
        /// are kept as strings.
        /// </summary>
        public override void ParsePaymentInfo(XElement paymentInfo)
        {
            ShopId = paymentInfo.Element("shop-id").Value;
            Scid = paymentInfo.Element("scid").Value;
            CustomerNumber = paymentInfo.Element("customer-number").Value;
            PaymentType = paymentInfo.Element("payment-type").Value;
            OrderNumber = paymentInfo.Element("order-number").Value;
        }

        public override void Proceed(BankCard _card, bool _needToRememberCard, decimal amount, decimal fee, string _cvv, string _pan, string _name, int _month, int _year)
        {
            // A saved card without 3-D Secure skips the web page and goes straight to the
            // payment-status task.
            if (_card != null && _card.KnownCard && !_card.Need3DS)
            {
                LpLogger.LOG_I("Will pay with known card with no 3ds");
                Engine.ScheduleTaskImmediately(new GetPaymentStatusTask(true));
                return;
            }

            const string demoUriTemplate = "https://m.demomoney.yandex.ru/cashdesk/2.0/";
            const string ruReleaseUriTemplate = "https://m.money.yandex.ru/cashdesk/2.0/";

            // The release cashdesk address is used only for the release server or for a Scid of
            // "YOUR_SCID"; every other case uses the demo address.
            var yandexMoneyUriTemplate = Server.GetServerByUrl(Engine.Instance.PersistenceFields.ServerUrl) == Server.RELEASE_SERVER ? ruReleaseUriTemplate : demoUriTemplate;
            if(Scid == "YOUR_SCID")
                yandexMoneyUriTemplate = ruReleaseUriTemplate;

            yandexMoneyUriTemplate += "?scid={0}&shopId={1}&sum={2}&customerNumber={3}&paymentType={4}&orderNumber={5}&rebillingOn=true";

            LpBackend.Instance.Frontend.HideLoadingIndicator();

            // The sum uses the "F" format under en-US, giving two decimals and a dot whatever the
            // device culture, so 1234.5 becomes "1234.50"; the other values go into the query as
            // they are.
            PaymentModule.Instance.Frontend.OpenPaymentProcessingWebPage("", string.Format(yandexMoneyUriTemplate, Scid, ShopId, amount.ToString("F", new CultureInfo("en-US")), CustomerNumber, PaymentType, OrderNumber));
        }
    }
}
