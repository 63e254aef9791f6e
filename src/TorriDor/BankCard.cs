/*
 * A serializable record of a saved bank card: id, mask, brand, token, and flags for
 * saved-on-server and 3-D Secure. Static helpers turn a brand into text and back, and get it from
 * a card number or a Stripe token.
 */
using System;
using System.Runtime.Serialization;

namespace TorriDor {

    /// <summary>
    /// Банковская карта клиента, сохранённая на сервере процессинга (bound-bank-cards).
    /// </summary>
    [Serializable]
    [DataContract]
    public class BankCard {

        /// <summary>
        /// GetTypeString and GetTypeByString map these values to and from brand strings; anything
        /// they don't recognize becomes Other.
        /// </summary>
        public enum Types {
            Visa,
            MasterCard,
            Maestro,
            AmericanExpress,
            DinersClub,
            DiscoverCard,
            Other
        }

        [DataMember]
        public int BankCardId { get; set; }

        /// <summary>Маска вида "•••• 1234"</summary>
        [DataMember]
        public string Mask { get; set; }

        [DataMember]
        public Types Type { get; set; }

        [DataMember]
        public string Token { get; set; }

        /// <summary>Карта сохранена на сервере (оплата без ввода номера)</summary>
        [DataMember]
        public bool KnownCard { get; set; }

        /// <summary>Оплата картой требует 3-D Secure (ввод CVV и страница банка)</summary>
        [DataMember]
        public bool Need3DS { get; set; }

        public BankCard(int bankCardId, string mask, Types type, string token, bool knownCard, bool need3DS) {
            BankCardId = bankCardId;
            Mask = mask;
            Type = type;
            Token = token;
            KnownCard = knownCard;
            Need3DS = need3DS;
        }

        public string GetMask() {
            // A blank mask is shown as a fixed placeholder, so the UI always has something to
            // display.
            return string.IsNullOrWhiteSpace(Mask) ? "•••• 0000" : Mask;
        }

        /// <summary>Название платёжной системы для сервера процессинга и шлюзов (brand / credit_card.type)</summary>
        public static string GetTypeString(Types type) {
            switch (type) {
            case Types.Visa:
                return "visa";
            case Types.MasterCard:
                return "mastercard";
            case Types.Maestro:
                return "maestro";
            case Types.AmericanExpress:
                return "American Express";
            case Types.DinersClub:
                return "Diners Club";
            case Types.DiscoverCard:
                return "discover";
            }
            // Other, and any value outside the listed cases, falls through to "other".
            return "other";
        }

        public static Types GetTypeByString(string brand) {
            // Spaces and underscores are dropped and case is ignored before matching. So "American
            // Express" from GetTypeString maps back to AmericanExpress, and "Diners_Club" maps to
            // DinersClub. Null is treated as empty and gives Other.
            switch ((brand ?? "").Replace(" ", "").Replace("_", "").ToLowerInvariant()) {
            case "visa":
                return Types.Visa;
            case "mastercard":
                return Types.MasterCard;
            case "maestro":
                return Types.Maestro;
            case "americanexpress":
            case "amex":
                return Types.AmericanExpress;
            case "dinersclub":
            case "diners":
                return Types.DinersClub;
            case "discover":
                return Types.DiscoverCard;
            }
            return Types.Other;
        }

        public static Types GetTypeByPan(string pan) {
            // Leaves brand detection from the card number to ProductBankCard.
            return ProductBankCard.GetProductBankCardToValidate(pan).Type;
        }

        /// <summary>Тип карты из токена Stripe (Android Pay): по бренду карты токена</summary>
        public static Types GetTypeByStripeToken(Stripe.Token token) {
            // A missing token or card gives Other instead of an exception.
            if (token == null || token.Card == null) {
                return Types.Other;
            }
            return GetTypeByString(token.Card.Brand);
        }
    }
}
