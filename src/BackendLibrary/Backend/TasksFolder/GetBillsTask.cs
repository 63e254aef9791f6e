/*
 * Loads the client's bills for one card and opens the bills list. GetBillsTask builds a get-bills
 * request, posts it and blocks on the reply, hands the text to GetBillsResponse and stores the
 * parsed Billing on the engine, hiding the loading indicator whatever happens. GetBillsResponse
 * reads header attributes, bill categories and bills from the XML, each bill with its detalization
 * parts sorted by priority and an optional tariff. A bill that fails to parse is logged and left
 * out, while a bad category stops the whole parse.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.LogFolder;
using TorriDor;

namespace BackendLibrary.Backend.TasksFolder
{
    /// <summary>
    /// Загружает счета клиента по карточке "оплата счетов" (get-bills) и открывает список счетов.
    /// </summary>
    public class GetBillsTask : Task
    {
        private readonly int _cardId;

        public GetBillsTask(int cardId) : base("GetBillsTask", false)
        {
            _cardId = cardId;
        }

        public override void ExecuteTask()
        {
            try
            {
                var requestContent = new GetBillsRequest(_cardId).GenerateRequestAndCatchExceptions();
                // An empty request or an empty reply throws, so the list screen below opens only
                // after bills were stored.
                if (string.IsNullOrWhiteSpace(requestContent))
                    throw new LpEmptyRequestException();

                // Blocks the task's thread on the async send through Result; a send failure
                // surfaces as an AggregateException after the finally runs.
                var result = ServerRequester.SendPostRequest(requestContent, "get-bills").Result;
                if (string.IsNullOrWhiteSpace(result))
                    throw new LpNoResponseException();

                var response = new GetBillsResponse(result);
                Engine.Instance.Billing = response.Billing;
                LpLogger.LOG_I("Bills were loaded. Count: " + response.Billing.Bills.Count);
            }
            finally
            {
                // Hidden in finally so that a failed request or parse still clears the indicator
                // before the exception leaves the task.
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            }

            LpBackend.Instance.Frontend.ShowBillingsListScreen();
        }
    }

    /// <summary>
    /// &lt;response type="get-bills" header="" payment-button-name=""&gt;
    ///   &lt;bill-categories&gt;&lt;bill-category id="" priority=""&gt;name&lt;/bill-category&gt;&lt;/bill-categories&gt;
    ///   &lt;bills&gt;&lt;bill id="" bill-number="" bill-number-to-show="" category-id="" priority="" tech-name="" editable=""
    ///     payment-button-enabled="" total-visible-price="" total-payment-price="" current-bill-value="" commission=""&gt;
    ///     &lt;name/&gt;&lt;description/&gt;&lt;balance-current-hint/&gt;&lt;current-bill-text/&gt;
    ///     &lt;detalization&gt;&lt;bill-part name="" priority="" value=""/&gt;&lt;/detalization&gt;
    ///     &lt;tariff current-tariff-header="" current-tariff-name="" charge-period-header="" charge-period-value=""/&gt;
    ///   &lt;/bill&gt;&lt;/bills&gt;
    /// &lt;/response&gt;
    /// </summary>
    public class GetBillsResponse : Response
    {
        public Billing Billing { get; set; }

        public GetBillsResponse(string response) : base(response)
        {
        }

        /// <summary>
        /// Blank or null text gives 0; other text is parsed with the invariant culture, where the
        /// dot is the decimal separator, so "12.50" gives 12.5.
        /// </summary>
        private static double ParseDouble(string value)
        {
            return string.IsNullOrWhiteSpace(value) ? 0 : double.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null when the child element is missing and its CDATA text otherwise, so a
        /// missing optional text stays null instead of being read.
        /// </summary>
        private static string Text(XElement element, string name)
        {
            return element.Element(name) != null ? element.GetCData(name) : null;
        }

        public override void Parse()
        {
            // Categories and bills start as fresh lists that the loops below fill.
            Billing = new Billing
            {
                Header = RootElement.GetAttributeValue("header"),
                PaymentButtonName = RootElement.GetAttributeValue("payment-button-name"),
                BillCategories = new List<BillCategory>(),
                Bills = new List<Bill>()
            };

            foreach (var categoryElement in RootElement.GetElementsList("bill-categories", "bill-category"))
            {
                // A category's name is its element text; id and priority go through
                // Convert.ToInt32, where a null string gives 0 and non-numeric text throws.
                Billing.BillCategories.Add(new BillCategory(
                    Convert.ToInt32(categoryElement.GetAttributeValue("id")),
                    Convert.ToInt32(categoryElement.GetAttributeValue("priority")),
                    categoryElement.Value));
            }

            foreach (var billElement in RootElement.GetElementsList("bills", "bill"))
            {
                // Each bill parses in its own try, so one bad bill is logged by id and skipped
                // while the rest still load.
                try
                {
                    // payment-button-enabled defaults to true and only the exact string "false"
                    // turns it off, whereas Editable needs exactly "true".
                    var bill = new Bill(
                        Convert.ToInt32(billElement.GetAttributeValue("id")),
                        billElement.GetAttributeValue("bill-number"),
                        billElement.GetAttributeValue("bill-number-to-show"),
                        Text(billElement, "name"),
                        Convert.ToInt32(billElement.GetAttributeValue("category-id")),
                        Convert.ToInt64(billElement.GetAttributeValue("priority")),
                        billElement.GetAttributeValue("payment-button-enabled") != "false",
                        Text(billElement, "description"))
                    {
                        // The price and commission fields fall back to 0 through ParseDouble when
                        // their attributes are blank or absent.
                        TechName = billElement.GetAttributeValue("tech-name"),
                        Editable = billElement.GetAttributeValue("editable") == "true",
                        TotalVisiblePrice = ParseDouble(billElement.GetAttributeValue("total-visible-price")),
                        TotalPaymentPrice = ParseDouble(billElement.GetAttributeValue("total-payment-price")),
                        CurrentBillValue = ParseDouble(billElement.GetAttributeValue("current-bill-value")),
                        Commission = (decimal)ParseDouble(billElement.GetAttributeValue("commission")),
                        BalanceCurrentHint = Text(billElement, "balance-current-hint"),
                        CurrentBillText = Text(billElement, "current-bill-text")
                    };

                    foreach (var partElement in billElement.GetElementsList("detalization", "bill-part"))
                    {
                        bill.Detalization.Add(new BillPart(partElement.GetAttributeValue("name"),
                            Convert.ToInt32(partElement.GetAttributeValue("priority")),
                            ParseDouble(partElement.GetAttributeValue("value"))));
                    }
                    // Parts are sorted with PriorityComparator after all are added, so their order
                    // in the XML does not matter.
                    bill.Detalization.Sort(BillPart.PriorityComparator);

                    var tariffElement = billElement.Element("tariff");
                    // The tariff is optional; without the element, bill.Tariff keeps whatever the
                    // Bill constructor set.
                    if (tariffElement != null)
                    {
                        bill.Tariff = new BillTariff
                        {
                            CurrentTariffHeader = tariffElement.GetAttributeValue("current-tariff-header"),
                            CurrentTariffName = tariffElement.GetAttributeValue("current-tariff-name"),
                            ChargePeriodHeader = tariffElement.GetAttributeValue("charge-period-header"),
                            ChargePeriodValue = (decimal)ParseDouble(tariffElement.GetAttributeValue("charge-period-value"))
                        };
                    }

                    // Added only after its parts and tariff are parsed, so a failure anywhere in a
                    // bill leaves no partial bill in the list.
                    Billing.Bills.Add(bill);
                }
                catch (Exception ex)
                {
                    LpLogger.LOG_W("Cannot parse bill: " + billElement.GetAttributeValue("id"), ex);
                }
            }
        }
    }
}
