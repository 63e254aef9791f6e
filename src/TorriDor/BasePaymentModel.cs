/*
 * Base for payment models, carrying the amount, timeout, callbacks, selected gate and gate
 * settings of one payment, while subclasses supply the commission percentage and the handler.
 * ParseGate maps the server's gate name to the Gate enum. The commission helpers derive either the
 * total or the fee alone from Amount and Commission.
 */
using System;
using System.Globalization;
using BackendLibrary.Backend.PaymentProcessing;
using BackendLibrary;

namespace TorriDor
{
    public abstract class BasePaymentModel
    {
        //Parsing from server
        public enum Gate
        {
            SyveTor,
            Best2Pay,
            YandexMoney,
            Stripe,
            Payeezy,
            StripeConnect,
            UsaEpay,
            Vantiv,
            Default
        };

        public enum PaymentTypes
        {
            Donation,
            BuyCertificate,
            PublicUtilities,
            NvServiceOrder,
            DeliveryOrder,
            DigitalOrdering
        };

        public PaymentTypes Type { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Wait timeout for MakePayment method in seconds.
        /// </summary>
        public int MakePaymentTimeoutSec { get; set; }
        public Action BeforePaymentActions { get; set; }
        public Action AfterPaymentActions { get; set; }
        public Action<string> FailedAction { get; set; }
        public bool IsAppleOrAndroidPay { get; set; }
        public string AppleOrAndroidToken { get; set; }
        /// <summary>
        /// In case Apple Pay (Android Pay) we need to provide server card id to PPS.
        /// </summary>
        public int AppleOrAndroidServerCardId { get; set; }
        public Gate PaymentGate { get; set; }
        public int PaymentId { get; set; }
        public int OrderId { get; set; }
        public abstract decimal Commission { get; }
        public abstract string HandlerType { get; }
        public abstract global::BackendLibrary.Backend.PaymentProcessing.PaymentIntent.PaymentHandler Handler { get; }

        public BaseGateInfo PaymentGateInfo { get; internal set; }

        /// <summary>
        /// Sets MakePaymentTimeoutSec to 50 seconds, which PPServerRequester multiplies by 1000 for
        /// its request timeout.
        /// </summary>
        internal BasePaymentModel(PaymentTypes type, decimal amount)
        {
            Type = type;
            Amount = amount;
            //Default timeout
            MakePaymentTimeoutSec = 50;
        }

        /// <summary>
        /// Detects which Gate should been used from string which we got from the server.
        /// </summary>
        public static Gate ParseGate(string gate)
        {
            // Matching is case-sensitive; "STUB", any unlisted name and null all fall back to
            // SyveTor, so Default is never returned here.
            switch (gate)
            {
                case "YANDEX_MONEY":
                    return Gate.YandexMoney;
                case "STRIPE":
                    return Gate.Stripe;
                case "STRIPE_CONNECT":
                    return Gate.StripeConnect;
                case "USAEPAY":
                    return Gate.UsaEpay;
                case "BEST_2_PAY":
                    return Gate.Best2Pay;
                case "PAYEEZY":
                    return Gate.Payeezy;
                case "STUB":
                    return Gate.SyveTor;
                case "VANTIV":
                    return Gate.Vantiv;
            }
            return Gate.SyveTor;
        }

        public bool NeedToShowComission()
        {
            return Commission > 0;
        }

        public string GetFormatComission()
        {
            // Formats with the invariant culture so the decimal separator is a dot, e.g.
            // Commission 2.5 gives "2.5%".
            return Commission.ToString(CultureInfo.InvariantCulture) + "%";
        }

        public void Reset()
        {
            // Clears the server identifiers so the model can start a new payment; amount and
            // callbacks are kept.
            PaymentId = 0;
            OrderId = 0;
        }

        /// <summary>
        /// Overwrites Amount with sum before computing, so later commission calls on this model use
        /// the new amount.
        /// </summary>
        public string GetFormattedSumWithCommission(decimal sum)
        {
            Amount = sum;
            return PaymentModule.FormatAmount(PaymentModule.DotFormat(GetCommissionAmount()));
        }

        public decimal GetCommissionAmount()
        {
            // Total with commission: Commission 2.5 and Amount 100 give 0.025 * 100 + 100 = 102.5;
            // Math.Round on a decimal rounds to two places, with midpoints going to the even
            // digit.
            return Math.Round((Commission / 100) * Amount + Amount, 2);
        }

        public decimal GetCommissionOnlyAmount()
        {
            // Fee alone, rounded the same way: Commission 2.5 on Amount 100 gives 2.5.
            return Math.Round((Commission / 100) * Amount, 2);
        }
    }
}
