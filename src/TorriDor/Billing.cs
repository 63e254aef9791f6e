/*
 * Billing holds a flat list of bills and a list of categories. GetSortedBills groups the bills
 * under their categories by matching SectionId to category Id, then orders both the cards and the
 * categories by priority.
 */
using System.Collections.Generic;
using BackendLibrary.Backend;
using BackendLibrary.Backend.ModelFolder;
using Newtonsoft.Json;

namespace TorriDor
{
    public class Billing
    {
        public string PaymentButtonName { get; set; }

        public string Header { get; set; }

        public List<BillCategory> BillCategories { get; set; }

        public List<Bill> Bills { get; set; }

        public List<BillCategory> GetSortedBills()
        {
            List<BillCategory> result = new List<BillCategory>();

            foreach (var billCategory in BillCategories)
            {
                // Cards is reset on every call, so repeated calls don't accumulate duplicates. A
                // bill whose SectionId matches no category is left out of the result.
                billCategory.Cards = new List<AbstractCard>();

                foreach (var bill in Bills)
                {
                    if (bill.SectionId == billCategory.Id)
                    {
                        billCategory.Cards.Add(bill);
                    }
                }

                // Bills within each category are ordered with the card priority comparator before
                // the category is added.
                billCategory.Cards.Sort(AbstractCard.PriorityComparator);
                result.Add(billCategory);
            }

            // The categories themselves are ordered last, by section priority.
            result.Sort(AbstractSection.PriorityComparator);

            return result;
        }

        public static string NvServicePaymentsUrl = "https://redirect.payments.example/process-payment";
    }
}
