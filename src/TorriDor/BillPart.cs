/*
 * One line of a bill's detalization: a named amount with a priority, formatted like other bill
 * amounts and ordered by PriorityComparator.
 */
namespace TorriDor
{
	public class BillPart
	{
        public string BillPartName { get; set; }

        public int Priority { get; set; }

        public double Value { get; set; }

        public BillPart(string billPartName, int priority, double value)
        {
            this.BillPartName = billPartName;
            this.Priority = priority;
            this.Value = value;
        }

        public string GetFormattedBillPartValue()
        {
            return PaymentModule.FormatAmount(this.Value);
        }

        /// <summary>
        /// Sorts higher priority first. For example, priority 5 against 2 returns -1, so the 5 item
        /// comes before the 2 item. Equal priorities return 0.
        /// </summary>
        public static int PriorityComparator(BillPart first, BillPart second)
        {
            if (first.Priority != second.Priority)
            {
                if (first.Priority > second.Priority)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }

            return 0;
        }
	}
}
