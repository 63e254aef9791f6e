using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TorriDor {

    /// <summary>
    /// Карточный продукт по первым цифрам номера: платёжная система, допустимая длина номера и группировка цифр.
    /// </summary>
    public class ProductBankCard {

        public BankCard.Types Type { get; private set; }

        /// <summary>Регулярное выражение для начала номера (BIN)</summary>
        public string Prefix { get; private set; }

        public int MinLength { get; private set; }

        public int MaxLength { get; private set; }

        /// <summary>true - допустима любая длина от MinLength до MaxLength, false - только MinLength или MaxLength</summary>
        public bool IsInterval { get; private set; }

        /// <summary>Размеры групп цифр при вводе номера</summary>
        public int[] Groups { get; private set; }

        private ProductBankCard(BankCard.Types type, string prefix, int minLength, int maxLength, bool isInterval, params int[] groups) {
            Type = type;
            Prefix = prefix;
            MinLength = minLength;
            MaxLength = maxLength;
            IsInterval = isInterval;
            Groups = groups;
        }

        /// <summary>
        /// First match wins, so order matters: Maestro's "6" also matches every Discover prefix
        /// (e.g. "6011…"), so Discover must stay above Maestro.
        /// </summary>
        private static readonly ProductBankCard[] Products = {
            new ProductBankCard(BankCard.Types.AmericanExpress, "^3[47]", 15, 15, false, 4, 6, 5),
            new ProductBankCard(BankCard.Types.DinersClub, "^3(0[0-5]|[689])", 14, 19, true, 4, 6, 4, 5),
            new ProductBankCard(BankCard.Types.Visa, "^4", 13, 16, false, 4, 4, 4, 4),
            new ProductBankCard(BankCard.Types.MasterCard, "^(5[1-5]|2(2[2-9]|[3-6]|7[01]|720))", 16, 16, false, 4, 4, 4, 4),
            new ProductBankCard(BankCard.Types.DiscoverCard, "^6(011|4[4-9]|5)", 16, 19, true, 4, 4, 4, 4, 3),
            new ProductBankCard(BankCard.Types.Maestro, "^(5[0678]|6)", 12, 19, true, 4, 4, 4, 4, 3),
        };

        /// <summary>
        /// The empty pattern matches any string, so this fallback is kept out of Products; inside
        /// the array it would shadow every entry after it.
        /// </summary>
        private static readonly ProductBankCard DefaultProduct = new ProductBankCard(BankCard.Types.Other, "", 12, 19, true, 4, 4, 4, 4, 3);

        /// <summary>Продукт для проверки длины номера (по первым цифрам; неизвестный - 12..19 цифр)</summary>
        public static ProductBankCard GetProductBankCardToValidate(string pan) {
            // Spaces and dashes from the input mask are dropped before matching, and null counts
            // as empty. No digits matches no prefix, so the default product is returned.
            var digits = new string((pan ?? "").Where(char.IsDigit).ToArray());
            return Products.FirstOrDefault(product => Regex.IsMatch(digits, product.Prefix)) ?? DefaultProduct;
        }

        /// <summary>
        /// Маска номера для ввода: '*' - цифра, ' ' - разделитель групп (напр. "**** **** **** ****").
        /// </summary>
        public static string GetFormat(string pan) {
            var product = GetProductBankCardToValidate(pan);
            var format = new StringBuilder();
            foreach (var group in product.Groups) {
                if (format.Length > 0) {
                    format.Append(' ');
                }
                // Amex groups 4, 6, 5 give "**** ****** *****". In every shown entry the group
                // sizes add up to MaxLength.
                format.Append('*', group);
            }
            return format.ToString();
        }
    }
}
