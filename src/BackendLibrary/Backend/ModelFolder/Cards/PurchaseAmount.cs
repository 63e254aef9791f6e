using System;
using System.Globalization;

namespace BackendLibrary.Backend.ModelFolder.Cards
{
  /* Сумма покупки в копейках (целых единицах с учётом Multiplier: 100 - суммы с копейками, 1 - целые рубли) */
  public class PurchaseAmount
  {
    public readonly int Amount;

    public readonly int Multiplier;

    public PurchaseAmount(int amount, int multiplier)
    {
      Amount = amount;
      Multiplier = multiplier;
    }

    /// <summary>Сумма, введённая пользователем ("12.34" или "12,34"); ArgumentException - если это не сумма</summary>
    public PurchaseAmount(string enteredSum, int multiplier)
    {
      decimal value;
      // A comma counts as the decimal separator and a trailing dot is dropped, so "12," reads as
      // 12. Negative sums are rejected.
      if (string.IsNullOrWhiteSpace(enteredSum) ||
          !decimal.TryParse(enteredSum.Trim().Replace(',', '.').TrimEnd('.'), NumberStyles.Number, CultureInfo.InvariantCulture, out value) ||
          value < 0)
      {
        throw new ArgumentException("Wrong purchase amount: " + enteredSum);
      }
      // Decimal rounding goes to even: "12.345" at 100 gives 1234.5, stored as 1234. Sums beyond
      // int range throw OverflowException.
      Amount = (int)Math.Round(value * multiplier);
      Multiplier = multiplier;
    }

    private static int FractionDigits(int multiplier)
    {
      // 100 gives 2 digits, 10 gives 1, and 1 or less gives none.
      return multiplier > 1 ? (int)Math.Round(Math.Log10(multiplier)) : 0;
    }

    /// <summary>Сумма в валюте для показа: 1234 при multiplier 100 -> "12.34"</summary>
    public static string IncreaseCurrencyRanc(int amount, int multiplier)
    {
      if (multiplier <= 1)
      {
        return amount.ToString(CultureInfo.InvariantCulture);
      }
      decimal value = (decimal)amount / multiplier;
      return value.ToString("F" + FractionDigits(multiplier), CultureInfo.InvariantCulture);
    }

    public override string ToString()
    {
      return IncreaseCurrencyRanc(Amount, Multiplier);
    }
  }
}
