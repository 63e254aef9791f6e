using System;
using System.Threading.Tasks;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using TorriDor;

namespace BackendLibrary.Backend.PaymentProcessing.PaymentIntent
{
    /// <summary>
    /// Создает и отправляет на сервер запрос на покупку.
    /// </summary>    
    public class PaymentIntentTask : IPaymentProcessingTask
    {
        #region Fields
        
        private readonly BankCard _card;
        private readonly decimal _purchaseAmount;
        private readonly string _cvv;
        private readonly string _pan;
        private readonly string _name;
        private readonly int _month;
        private readonly int _year;
        private readonly bool _needToRememberCard;
        
        #endregion
        
        #region Constructor
        
        /// <summary>
        /// Saved card without a CVV. Through the CVV overload this also sets needToRememberCard to
        /// true.
        /// </summary>
        public PaymentIntentTask(BankCard card) : this(card, null)
        {
        }

        /// <summary>
        /// This chains to the CVV overload, which sets the flag to true. The caller's value then
        /// overwrites it in this body.
        /// </summary>
        public PaymentIntentTask(BankCard card, bool needToRememberCard) : this(card, null)
        {
            _needToRememberCard = needToRememberCard;
        }

        public PaymentIntentTask(BankCard card, string cvv) : this(card, cvv, null, null, 0, 0, true)
        {
        }

        /// <summary>
        /// Создание запроса на покупку.
        /// </summary>
        /// <param name="card">Карта, выбранная пользователем. Если null, значит это будет происходить с помощью нового метода оплаты.</param>        
        /// <param name="cvv">Код CVV/CVC для сохраненной карты. Введенный пользователем. Необязательно.</param>
        /// <param name="pan">Номер карты в случае регистрации новой карты (обязателен в этом случае)</param>
        /// <param name="name">Имя держателя карты в случае регистрации новой карты (обязателен в этом случае)</param>
        /// <param name="month">Месяц срока действия карты в случае регистрации новой карты (обязателен в этом случае)</param>
        /// <param name="year">Год срока действия карты в случае регистрации новой карты (обязателен в этом случае)</param>
        public PaymentIntentTask(BankCard card, string cvv, string pan, string name, int month, int year, bool needToRememberCard)
        {
            _card = card;
            _cvv = cvv;
            _pan = pan;
            _name = name;
            _month = month;
            _year = year;
            _needToRememberCard = needToRememberCard;
            // The amount is captured when the task is built, so later changes to the model's
            // Amount do not reach this request.
            _purchaseAmount = PaymentModule.Instance.PaymentProcessingModel.Amount;
        }
        
        #endregion
        
        #region IPaymentProcessingTask implementation

        public async Task<bool> ExecuteTask()
        {
            // The payment object's pre-payment steps run first. If they report failure, no
            // payment-intent request is sent.
            var executeTasksBeforePayment = await PaymentModule.Instance.PaymentObject.ExecuteTasksBeforePayment();

            if (!executeTasksBeforePayment)
            {
                return false;
            }
            var request = new PaymentIntentRequest()
            {
                ClientLogin = Engine.Instance.Model.ClientId,
                PublicClientId = Engine.Instance.Model.PublicId,
                PurchaseAmount = _purchaseAmount
            };

            //выбрали не с OwnMoneys - то есть выбраны карты, подарочные коды и прочее                        
            if (PaymentModule.Instance.PaymentProcessingModel.NeedToShowComission())
            {
                // Fee is set only when a commission is shown. Otherwise it keeps the request's
                // default and is passed on to Proceed that way.
                request.Fee = PaymentModule.Instance.PaymentProcessingModel.GetCommissionOnlyAmount();
            }

            if (this._card != null)
            {
                // With no card the request carries no BankCardId, which is the new-payment-method
                // path.
                request.BankCardId = this._card.BankCardId;
            }
            request.HandlerType = PaymentModule.Instance.PaymentProcessingModel.HandlerType;
            request.Handler = PaymentModule.Instance.PaymentProcessingModel.Handler;

            var requestString = request.Generate();
            if (requestString == null)
                throw new LpNoResponseException();
            
            var responceStr = await PPServerRequester.SendPostRequest(requestString, "payment-intent", "result", 1);

            BasePaymentIntentResponce responce;
            
            // An empty answer is shown to the user as a server error and ends with false rather
            // than an exception.
            if (string.IsNullOrWhiteSpace(responceStr))
            {
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                MessagesConstructor.CreateOkMessage(PaymentTexts.PAYMENT_PROCESS_FAILED_SERVER_ERROR);
                return false;
            }

            // The response parser is chosen by the active gate, so each gate's answer is read by
            // its own class.
            switch (PaymentModule.Instance.Gate)
            {
                case BasePaymentModel.Gate.Best2Pay:
                    responce = new B2PPaymentIntentResponce(responceStr);                    
                    break;
                case BasePaymentModel.Gate.YandexMoney:
                    responce = new YandexMoneyPaymentIntentResponce(responceStr);                    
                    break;
                default:
                    responce = null;
                    break;

            }
            
            LpLogger.LOG_I("Got "+responce.Status+" from PPS");
            
            
            // Only these two statuses count as success. OrderId and PaymentId are stored in the
            // model before Proceed is called.
            if (responce.Status == BasePaymentIntentResponce.PaymentIntentStatus.Succeeded ||
                responce.Status == BasePaymentIntentResponce.PaymentIntentStatus.RequiresConfirmation)
            {
                PaymentModule.Instance.PaymentProcessingModel.OrderId = responce.OrderId;
                PaymentModule.Instance.PaymentProcessingModel.PaymentId = responce.PaymentId;
                responce.Proceed(_card, _needToRememberCard, request.PurchaseAmount, request.Fee, _cvv, _pan, _name, _month, _year);
                return true;
            }

            // Any other status only logs an analytics event and hides the indicator. No message is
            // shown here.
            Engine.Instance.Analytics.GoogleAnalytics.PAYMENT_PROCESSING_ON_ERROR("PaymentIntentResponse: " + responce.Status);
            LpBackend.Instance.Frontend.HideLoadingIndicator();
            return false;
        }
        #endregion
    }
}
