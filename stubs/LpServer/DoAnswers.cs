// Stand-in LP server: the digital-ordering server's JSON requests (processes, menu, checkout, orders).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace LpServer
{
    public class DoAnswers
    {
        private static readonly string[] Statuses = { "ACCEPTED", "COOKING", "READY" };
        private readonly State _state;

        public DoAnswers(State state)
        {
            _state = state;
        }

        public string Answer(string type, string body)
        {
            JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
            string clientId = (string)request["clientId"];
            if (_state.Find(clientId) == null)
                return null;
            switch (type)
            {
                case "processes": _state.Find(clientId).ProcessesVersion = ProcessesVersion(_state); return Data("processes").ToString();
                case "menu": return Data("menu").ToString();
                case "checkout": return Checkout(clientId, request).ToString();
                case "orders": return Orders(clientId, request).ToString();
                default: return null;
            }
        }

        private JObject Data(string name) => Data(_state, name);

        private static JObject Data(State state, string name) => JObject.Parse(state.Data.Element("digital-ordering").Element(name).Value);

        public static long ProcessesVersion(State state) =>
            state.Data.Element("digital-ordering") == null ? 0 : (long?)Data(state, "processes")["version"] ?? 0;

        private JObject Checkout(string clientId, JObject request)
        {
            JObject menu = Data("menu");
            var prices = menu["items"].ToDictionary(i => (string)i["id"], i => (decimal)i["price"]);
            var modifierPrices = menu["modifiers"].ToDictionary(m => (string)m["id"], m => (decimal?)m["price"] ?? 0);
            decimal subtotal = 0;
            foreach (JToken item in request["items"] ?? new JArray())
            {
                if (!prices.TryGetValue((string)item["id"], out decimal price))
                    return new JObject { ["accepted"] = false, ["resultText"] = "Item " + item["id"] + " is not on the menu" };
                decimal modifiers = (item["modifiersGroups"] ?? new JArray()).SelectMany(g => g["modifiers"] ?? new JArray())
                    .Sum(m => modifierPrices.TryGetValue((string)m["id"], out decimal p) ? p : 0);
                subtotal += (price + modifiers) * ((int?)item["count"] ?? 1);
            }
            if (subtotal == 0)
                return new JObject { ["accepted"] = false, ["resultText"] = "The cart is empty" };
            var order = new Order
            {
                Id = _state.NextId(), ClientId = clientId, Total = subtotal, Items = (JArray)request["items"],
                ProcessType = (string)Data("processes")["processes"].FirstOrDefault(p => (string)p["id"] == (string)request["processId"])?["type"],
                Date = (string)request["completeOrderTime"]?["date"], TimeFrom = (string)request["completeOrderTime"]?["timeFrom"],
                TimeTo = (string)request["completeOrderTime"]?["timeTo"],
            };
            _state.Orders[order.Id] = order;
            return new JObject
            {
                ["accepted"] = true, ["orderId"] = order.Id, ["version"] = order.Version, ["statusString"] = order.Status,
                ["subtotal"] = subtotal,
            };
        }

        private JObject Orders(string clientId, JObject request)
        {
            var orders = new JArray();
            foreach (JToken known in request["orders"] ?? new JArray())
            {
                if (!_state.Orders.TryGetValue((int)known["id"], out Order order) || order.ClientId != clientId)
                {
                    orders.Add(new JObject { ["id"] = known["id"], ["version"] = known["version"], ["state"] = "DELETED" });
                    continue;
                }
                // a paid order moves on one status at each poll
                if (order.Paid && Array.IndexOf(Statuses, order.Status) < Statuses.Length - 1)
                {
                    order.Status = Statuses[Array.IndexOf(Statuses, order.Status) + 1];
                    order.Version++;
                }
                var now = DateTime.Now;
                // the positions as the menu names them: title, chosen modifiers, the unit price with the modifiers (the app multiplies it by the count)
                JObject menu = Data("menu");
                JToken Entity(string kind, JToken id) => menu[kind].FirstOrDefault(e => (string)e["id"] == (string)id);
                orders.Add(new JObject
                {
                    ["id"] = order.Id, ["version"] = order.Version, ["state"] = "ACTIVE", ["processType"] = order.ProcessType,
                    ["posId"] = order.Paid ? order.Id.ToString() : null, ["statusString"] = order.Status, ["address"] = "",
                    ["date"] = order.Date ?? now.ToString("dd.MM.yyyy"), ["timeFrom"] = order.TimeFrom ?? now.ToString("HH:mm"),
                    ["total"] = order.Total,
                    ["items"] = new JArray((order.Items ?? new JArray()).Select(i =>
                    {
                        var modifiers = (i["modifiersGroups"] ?? new JArray()).SelectMany(g => g["modifiers"] ?? new JArray()).Select(m => Entity("modifiers", m["id"])).ToList();
                        decimal price = ((decimal?)Entity("items", i["id"])?["price"] ?? 0) + modifiers.Sum(m => (decimal?)m?["price"] ?? 0);
                        return new JObject
                        {
                            ["title"] = (string)Entity("items", i["id"])?["title"] ?? (string)i["id"], ["count"] = i["count"],
                            ["price"] = price, ["modifiers"] = new JArray(modifiers.Select(m => (string)m?["title"])),
                        };
                    })),
                    ["gifts"] = new JArray(),
                });
                if (order.TimeTo != null)
                    orders.Last()["timeTo"] = order.TimeTo;
            }
            return new JObject { ["orders"] = orders };
        }
    }
}
