/*
 * Tariff details shown for a bill, including a charge-period amount formatted only when it has a
 * header.
 */
namespace TorriDor
{
    public class BillTariff
    {
        public string CurrentTariffHeader { get; set; }

        public string CurrentTariffName { get; set; }

        public string ChargePeriodHeader { get; set; }

        public decimal ChargePeriodValue { get; set; }

        public string GetFormattedChargePeriodValue()
        {
            // Without a header there is no label, so the value is returned blank rather than
            // formatted.
            if (string.IsNullOrWhiteSpace(this.ChargePeriodHeader))
            {
                return "";
            }

            return TorriDor.PaymentModule.FormatAmount(this.ChargePeriodValue);
        }
    }
}
