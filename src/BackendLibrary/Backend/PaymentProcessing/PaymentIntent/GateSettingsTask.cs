/*
 * Asks the payment processing server which payment gate serves the payment model's handler type,
 * then stores the gate, an optional payment timeout and the gate's settings on that model. Execute
 * returns early when no processing server URL is configured; otherwise it posts the client ids and
 * handler type and parses the JSON reply. The settings object depends on the gate: the cases in
 * the switch each build their own info type, and any other gate clears it. On success the returned
 * ResponseResult carries the raw gate string.
 */
using System.Globalization;
using System.Threading.Tasks;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Newtonsoft.Json.Linq;
using TorriDor;

namespace BackendLibrary.Backend.PaymentProcessing.PaymentIntent
{
    /// <summary>
    /// Получает с сервера процессинга платёжный шлюз для типа платежа и его настройки (gate-settings).
    /// Запрос: {"clientId", "clientLogin", "handlerType"}
    /// Ответ: {"gate": "BEST_2_PAY|YANDEX_MONEY|STRIPE|STRIPE_CONNECT|USAEPAY|PAYEEZY|VANTIV|STUB", "makePaymentTimeoutSec"?,
    ///         "stripe"?: {"publicApiKey","secretApiKey","connectAccount"}, "usaEpay"?: {"apiUrl","sourceKey","pin"},
    ///         "payeezy"?: {"url","apiKey","jsSecurityKey","taToken"}, "vantiv"?: {"url","redirectUrl"}}
    /// </summary>
    public class GateSettingsTask : IPaymentProcessingTask
    {
        private readonly BasePaymentModel _paymentModel;

        public GateSettingsTask(BasePaymentModel paymentModel)
        {
            _paymentModel = paymentModel;
        }

        public async Task<ResponseResult> Execute()
        {
            // Checked before the request is built, so with no server URL nothing is sent and the
            // caller gets the generic unavailable message.
            if (string.IsNullOrWhiteSpace(PaymentModule.Instance.PPServerUrl))
            {
                LpLogger.LOG_W("Payment processing server is not set");
                return new ResponseResult(false, I18N.SORRY_FUNCTION_UNVAILABLE);
            }

            var request = new JObject
            {
                ["clientId"] = Engine.Instance.Model.PublicId,
                ["clientLogin"] = Engine.Instance.Model.ClientId,
                ["handlerType"] = _paymentModel.HandlerType
            };

            var response = await PPServerRequester.SendPostRequest(request.ToString(), "gate-settings", "gate");
            if (response == null)
            {
                LpLogger.LOG_W("Cannot get gate settings for " + _paymentModel.HandlerType);
                return new ResponseResult(false, I18N.SORRY_FUNCTION_UNVAILABLE);
            }

            var json = JObject.Parse(response);
            var gate = (string)json["gate"];
            // ParseGate turns the raw string into the Gate value that drives the switch below.
            _paymentModel.PaymentGate = BasePaymentModel.ParseGate(gate);
            // The timeout is overwritten only when present, so an absent value keeps whatever the
            // model held; it is read as a string and parsed, so a non-integer value throws.
            if (json["makePaymentTimeoutSec"] != null)
            {
                _paymentModel.MakePaymentTimeoutSec = int.Parse((string)json["makePaymentTimeoutSec"], CultureInfo.InvariantCulture);
            }

            // Every call that reaches this point replaces PaymentGateInfo, so settings from an
            // earlier gate do not survive a change of gate.
            switch (_paymentModel.PaymentGate)
            {
                // Both gate values share one settings block; a missing block leaves all its fields
                // null through the null-conditional reads rather than throwing.
                case BasePaymentModel.Gate.Stripe:
                case BasePaymentModel.Gate.StripeConnect:
                    var stripe = json["stripe"];
                    _paymentModel.PaymentGateInfo = new StripeGateInfo
                    {
                        PublicApiKey = (string)stripe?["publicApiKey"],
                        SecretApiKey = (string)stripe?["secretApiKey"],
                        ConnectAccount = (string)stripe?["connectAccount"]
                    };
                    break;
                case BasePaymentModel.Gate.UsaEpay:
                    var usaEpay = json["usaEpay"];
                    _paymentModel.PaymentGateInfo = new UsaEpayGateInfo
                    {
                        ApiUrl = (string)usaEpay?["apiUrl"],
                        SourceKey = (string)usaEpay?["sourceKey"],
                        Pin = (string)usaEpay?["pin"]
                    };
                    break;
                case BasePaymentModel.Gate.Payeezy:
                    var payeezy = json["payeezy"];
                    _paymentModel.PaymentGateInfo = new PayeezyGateInfo
                    {
                        Url = (string)payeezy?["url"],
                        ApiKey = (string)payeezy?["apiKey"],
                        JSSecurityKey = (string)payeezy?["jsSecurityKey"],
                        TaToken = (string)payeezy?["taToken"]
                    };
                    break;
                case BasePaymentModel.Gate.Vantiv:
                    var vantiv = json["vantiv"];
                    _paymentModel.PaymentGateInfo = new VantivGateInfo
                    {
                        Url = (string)vantiv?["url"],
                        RedirectUrl = (string)vantiv?["redirectUrl"]
                    };
                    break;
                default:
                    // Gates without a case here carry no settings, so PaymentGateInfo is null for
                    // them.
                    _paymentModel.PaymentGateInfo = null;
                    break;
            }

            LpLogger.LOG_I("Gate for " + _paymentModel.HandlerType + ": " + _paymentModel.PaymentGate + " " + _paymentModel.PaymentGateInfo);
            // On success the message slot carries the raw gate string, not text for the user.
            return new ResponseResult(true, gate);
        }
    }
}
