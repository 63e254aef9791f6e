// Stand-in LP server: the payment-processing server. Gateways are billing: every payment stays unpaid
// unless a test's own call sets State.PaymentsSucceed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace LpServer
{
    public class PaymentAnswers
    {
        private readonly State _state;

        public PaymentAnswers(State state)
        {
            _state = state;
        }

        public string Answer(string type, string body)
        {
            switch (type)
            {
                case "payment-intent": return Intent(XElement.Parse(body));
                case "get-payment-status": return Status(XElement.Parse(body));
                case "add-bank-card":
                    JObject card = JObject.Parse(body);
                    Client owner = _state.Find((string)card["clientLogin"]);
                    if (owner == null)
                        return null;
                    int id = _state.NextId();
                    owner.BankCards[id] = (string)card["bankCard"]?["mask"];
                    return new JObject { ["id"] = id }.ToString();
                case "bound-bank-cards":
                    return new JObject { ["bankCards"] = new JArray(CardsOf(body).Select(c => new JObject
                        { ["id"] = c.Key, ["mask"] = c.Value, ["brand"] = "visa", ["token"] = "card" + c.Key, ["need3ds"] = false })) }.ToString();
                case "delete-bank-card":
                    bool removed = CardsOf(body).Remove((int?)JObject.Parse(body)["bankCardId"] ?? 0);
                    return new JObject { ["result"] = removed, ["message"] = removed ? "The card is deleted" : "No such card" }.ToString();
                case "gate-settings":
                    return new JObject { ["gate"] = (string)_state.Data.Element("payment")?.Attribute("gate") ?? "BEST_2_PAY" }.ToString();
                case "make-payment":
                    XElement made = XElement.Parse(Intent(XElement.Parse(body)));
                    made.Name = "make-payment-result";
                    if ((string)made.Attribute("status") != "SUCCEEDED")
                    {
                        made.SetAttributeValue("status", made.Attribute("status").Value == "ERROR" ? "ERROR" : "NOT_ALLOWED");
                        made.Add(new XElement("message", new XCData("The payment was not made")));
                    }
                    return made.ToString(SaveOptions.DisableFormatting);
                default: return null;
            }
        }

        // the saved cards of the client that the request names (clientLogin)
        private Dictionary<int, string> CardsOf(string body) =>
            _state.Find((string)JObject.Parse(body)["clientLogin"])?.BankCards ?? new Dictionary<int, string>();

        private string Intent(XElement request)
        {
            decimal amount = decimal.Parse(request.Descendants("purchase-amount").FirstOrDefault()?.Value ?? "0", CultureInfo.InvariantCulture);
            var payment = new Payment
            {
                Id = _state.NextId(), ClientId = (string)request.Attribute("client-login"), Amount = amount,
                Handler = request.Element("handler-type")?.Value,
                OrderId = int.TryParse(request.Descendants("order-id").FirstOrDefault()?.Value, out int order) ? order : 0,
            };
            if (request.Descendants("public-utilities").Any())
                payment.BillTechName = request.Descendants("tech-name").FirstOrDefault()?.Value;
            _state.Payments[payment.Id] = payment;
            string status = amount <= 0 ? "ERROR" : _state.PaymentsSucceed ? "SUCCEEDED" : "REQUIRES_CONFIRMATION";
            return new XElement("payment-intent-result", new XAttribute("status", status), new XAttribute("order-id", payment.OrderId),
                new XAttribute("payment-id", payment.Id), new XElement("payment-info", new XElement("currency-id", 643), new XElement("sector-id", 1),
                    new XElement("signature", "s" + payment.Id), new XElement("order-id", payment.OrderId))).ToString(SaveOptions.DisableFormatting);
        }

        private string Status(XElement request)
        {
            int.TryParse(request.Element("payment-id")?.Value, out int id);
            string status;
            string message;
            if (!_state.Payments.TryGetValue(id, out Payment payment))
            {
                status = "ERROR";
                message = "Unknown payment";
            }
            else if (!_state.PaymentsSucceed)
            {
                status = "NOT_ALLOWED";
                message = "The payment was not made";
            }
            else
            {
                status = "SUCCEEDED";
                message = "Paid " + LpAnswers.Decimal(payment.Amount);
                if (_state.Orders.TryGetValue(payment.OrderId, out Order order))
                    order.Paid = true;
                if (payment.BillTechName != null && _state.Find(payment.ClientId) is Client client)
                    client.PaidBills.Add(payment.BillTechName);
            }
            return new XElement("get-payment-status-result", new XAttribute("status", status), new XAttribute("order-id", payment?.OrderId ?? 0),
                new XElement("order-id", payment?.OrderId ?? 0), new XElement("message", new XCData(message))).ToString(SaveOptions.DisableFormatting);
        }
    }
}
