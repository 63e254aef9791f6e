/*
 * Holds a discount that is either a percentage or a fixed amount and computes how much it takes
 * off a given sum.
 */
using System;

namespace TorriDor
{
    [Serializable]
    public class Discount
    {
        public enum DiscountType { Percent, Amount, Value = Amount }

        public int Id { get; set; }
        public decimal Value { get; set; }
        public DiscountType Type { get; set; }
        public bool Taxed { get; set; }

        public Discount(int id, decimal value, DiscountType type, bool taxed)
        {
            Id = id;
            Value = value;
            Type = type;
            Taxed = taxed;
        }

        /// <summary>
        /// Percent gives amount × Value / 100, so 15 on 200 yields 30; the other type returns Value
        /// whatever the amount.
        /// </summary>
        public decimal CalculateDiscountForAmount(decimal amount)
        {
            if (Type == DiscountType.Percent)
            {
                return amount * Value / 100;
            }
            return Value;
        }
    }
}
