/*
 * One selectable payment option: a type and, for in-app cards, the token of a saved card. The card
 * is looked up by token in PaymentModule's current list on each use. A method therefore survives
 * card-list refreshes and resolves to null once its card is gone. Header gives the display text,
 * and PaymentTypeStr gives the server code.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Utils.i18n;

namespace TorriDor {

    [Serializable]
    [DataContract]
    public class PaymentMethod {

        public enum Types {
            CacheCourier = 0,
            BankCardCourier = 1,
            BankCardApp = 2,
            ApplePay = 3,
            AndroidPay = 4,
            Default = 5,
            AddNewCardB2PYD = 6,
            Unknown = 7
        }

        [DataMember]
        public string CardToken { get; set; }
        [DataMember]
        public Types Type { get; set; }

        /// <summary>
        /// BankCardApp appends the card mask, or nothing after the space when no card matches;
        /// Default and Unknown give an empty string.
        /// </summary>
        public string Header {
            get {
                switch (Type) {
                case Types.ApplePay:
                    return PaymentTexts.PAYMENT_APPLE_PAY;
                case Types.AndroidPay:
                    return PaymentTexts.PAYMENT_ANDROID_PAY;
                case Types.BankCardCourier:
                    return PaymentTexts.PAYMENT_BANK_CARD_COURIER;
                case Types.CacheCourier:
                    return PaymentTexts.PAYMENT_CACHE_COURIER;
                case Types.BankCardApp:
                    return PaymentTexts.CARD_PAYMENT + " " + GetCard()?.GetMask();
                case Types.AddNewCardB2PYD:
                    return PaymentTexts.PAY_WITH_NEW_CARD_YD_B2P;
                }
                return "";
            }
        }

        /// <summary>
        /// Returns null when no card list is loaded or when no card carries this token.
        /// </summary>
        public BankCard GetCard() {
            var cards = PaymentModule.Instance.BankCards;
            if (cards == null)
                return null;
            return cards.FirstOrDefault( arg => arg.Token == CardToken);
        }

        public PaymentMethod(BankCard card) {
            CardToken = card?.Token;
            Type = Types.BankCardApp;
        }

        public PaymentMethod(Types type) {
            Type = type;
        }

        /// <summary>
        /// Default, AddNewCardB2PYD and Unknown all fall through to "BANK_CARD_COURIER".
        /// </summary>
        public string PaymentTypeStr {
            get {
                switch (Type) {
                case Types.BankCardApp:
                    return "BANK_CARD_APP";
                case Types.BankCardCourier:
                    return "BANK_CARD_COURIER";
                case Types.CacheCourier:
                    return "CACHE_COURIER";
                case Types.ApplePay:
                    return "APPLE_PAY";
                case Types.AndroidPay:
                    return "ANDROID_PAY";
                }
                return "BANK_CARD_COURIER";
            }
        }

        /// <summary>
        /// Two methods are equal when their type and card token match. Two non-card methods of the
        /// same type are therefore equal, since both tokens are null.
        /// </summary>
        public override bool Equals(object obj) {
            if (obj == null || this.GetType() != obj.GetType()) {
                return false;
            }

            PaymentMethod pm = (PaymentMethod)obj;
            return CardToken == pm.CardToken && Type == pm.Type;
        }

    }
}
