/*
 * Holds one labelled amount line on the checkout screen. Changing it through SetValue pushes the
 * change to the payment frontend, so the field and the pay-button text refresh.
 */
using System;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Cards;

namespace TorriDor {
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute]
    public class CheckoutField {

        public enum CheckoutFieldTypes{
            DeliveryFee = 0,
            Tax = 1,
            Tip = 2,
            Subtotal = 3,
            GiftCertificate = 4,
            Total = 5,
            Discount = 6
        }
        public CheckoutFieldTypes Type { get; set; }
        public String Header { get; set; }
        public decimal Value { get; set; }


        public CheckoutField(CheckoutFieldTypes type, String header, decimal value) {
            Value = value;
            Header = header;
            Type = type;
        }

        /// <summary>
        /// Stores the value first, then refreshes the field and the payment button text, in that
        /// order.
        /// </summary>
        public void SetValue(decimal value) {
            Value = value;
            PaymentModule.Instance.Frontend.UpdateCheckoutFieldValue(this);
            PaymentModule.Instance.Frontend.UpdatePaymentButtonText();
        }

        /// <summary>
        /// Leaves Value unchanged and only triggers the same two frontend refreshes.
        /// </summary>
        public void SetValue(GiftCertificate value) {
            PaymentModule.Instance.Frontend.UpdateCheckoutFieldValue(this);
            PaymentModule.Instance.Frontend.UpdatePaymentButtonText();
        }

        /// <summary>
        /// Gift-certificate fields display an empty string; every other type uses the module's
        /// amount format.
        /// </summary>
        public String FormattedValue {
            get {
                if (Type == CheckoutFieldTypes.GiftCertificate) {
                    return "";
                }
                return PaymentModule.FormatAmount(Value);
            }
        }
    }
}
