// Stand-in LP server: the main server's XML request types (register, texts, cities, languages, partner info,
// sync, promo codes, user data, forms, bills, ...), answered from the data and each client's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace LpServer
{
    public class LpAnswers
    {
        private readonly State _state;
        private XElement _request;
        private Client _client;

        public LpAnswers(State state)
        {
            _state = state;
        }

        public string Answer(string type, string body)
        {
            _request = string.IsNullOrWhiteSpace(body) ? new XElement("request") : XElement.Parse(body);
            _client = _state.Find(Value("client-id"));
            if (type == "log")
            {
                _state.Logs.Add(body);
                return "OK";
            }
            if (type != "register" && _client == null)
                return Error("not-registered").ToString(SaveOptions.DisableFormatting);
            XElement answer = Build(type);
            if (answer == null)
                return null;
            if (answer.Name != "error")
                answer.SetAttributeValue("type", type);
            return answer.ToString(SaveOptions.DisableFormatting);
        }

        private XElement Build(string type)
        {
            switch (type)
            {
                case "register": return Register();
                case "get-i18n": return Texts();
                case "get-languages": return Languages();
                case "change-language":
                    _client.LanguageId = Convert.ToInt32(Value("language-id") ?? "0");
                    return Response();
                case "get-cities": return Cities();
                case "change-city": return ChangeCity();
                case "get-partner-info": return PartnerInfo();
                case "sync": return new SyncAnswer(_state, _client, _request).Build();
                case "check-promo-code": return CheckPromoCode();
                case "generate-invite-friend-promo-code": return InvitePromoCode();
                case "restore-account": return RestoreAccount();
                case "send-user-data":
                    SyncAnswer.ReadAnswers(_client, _request);
                    return Response(new XAttribute("accepted", "true"));
                case "add-delivery-order": return AddDeliveryOrder();
                case "get-personal-url-token":
                    string token = Guid.NewGuid().ToString("N");
                    _client.UrlTokens[token] = Value("token-type");
                    return Response(new XAttribute("token", token), new XElement("token", new XCData(token)),
                                    new XElement("url", new XCData(_state.Url + "/techsupport?token=" + token)));
                case "get-best2pay-token":
                    return Response(new XElement("token", new XCData(_client.ClientId + "-" + State.Now)));
                case "get-digital-code-for-qrcode": return DigitalCode();
                case "get-form": return Form();
                case "submit-form": return SubmitForm();
                case "get-bills": return Bills();
                case "sync-gift-certificates":
                    _client.GotGiftCertificates = true;
                    return Response(Copy("gift-certificates").Elements());
                case "sync-geofences":
                    _client.GeofencesVersion = _state.GeofencesVersion;
                    return Response(new XElement("geofences", _state.Geofences), new XElement("version", new XAttribute("value", _client.GeofencesVersion), _client.GeofencesVersion));
                case "geofence-triggered": return GeofenceTriggered();
                case "sync-menu": return Response(Copy("menu").Attributes(), Copy("menu").Elements());
                default: return null;
            }
        }

        private XElement Register()
        {
            string lastClientId = Value("last-client-id-ok-da");
            bool firstInstall = _state.Find(lastClientId) == null;
            _client = _state.Register(lastClientId);
            int languages = _state.Languages.Count, cities = _state.Cities.Count;
            return Response(
                new XAttribute("accepted", "true"),
                new XAttribute("client-id", _client.ClientId),
                new XAttribute("public-id", _client.PublicId),
                new XAttribute("current-server-timestamp", State.Now),
                new XAttribute("first-install", firstInstall ? "true" : "false"),
                new XAttribute("first-install-timestamp", State.Now),
                new XAttribute("multi-language", languages > 1 ? "true" : "false"),
                new XAttribute("selected-language-id", _client.LanguageId),
                new XAttribute("multi-city", cities > 1 ? "true" : "false"),
                new XAttribute("selected-city-id", _client.CityId));
        }

        // the texts in the client's language: the main texts, each replaced by the language's own text where the data has one
        private XElement Texts()
        {
            XElement texts = _state.Data.Element("texts");
            var own = _state.Data.Elements("texts").Where(t => State.Id(t, "language-id") == _client.LanguageId).Elements("text")
                            .ToDictionary(t => (string)t.Attribute("id"), t => t.Value);
            return Response(new XAttribute("version", (string)texts.Attribute("version")),
                            texts.Elements("text").Select(t => new XElement("text", new XAttribute("id", (string)t.Attribute("id")),
                                new XCData(own.TryGetValue((string)t.Attribute("id"), out string text) ? text : t.Value))));
        }

        private XElement Languages()
        {
            XElement languages = _state.Data.Element("languages");
            return Response(new XElement("text-to-ask-language", new XCData((string)languages.Attribute("text-to-ask") ?? "")),
                            new XElement("languages", languages.Elements("language")));
        }

        private XElement Cities()
        {
            XElement cities = _state.Data.Element("cities");
            return Response(new XElement("text-to-ask-city", new XCData((string)cities.Attribute("text-to-ask") ?? "")),
                            new XElement("cities", cities.Elements("city")),
                            new XElement("districts", _state.Data.Element("districts")?.Elements("district")));
        }

        private XElement ChangeCity()
        {
            int cityId = Convert.ToInt32(Value("city-id") ?? "0");
            if (_state.Cities.All(c => State.Id(c) != cityId))
                return Error("bad-request");
            _client.CityId = cityId;
            return Response(new XAttribute("client-id", _client.ClientId), new XAttribute("public-id", _client.PublicId));
        }

        private XElement PartnerInfo()
        {
            var info = new XElement(_state.Data.Element("partner-info"));
            XElement integration = info.Element("external-integration");
            if (integration != null)
                integration.SetAttributeValue("server-url", _state.Url + "/ei");
            integration?.Element("external-registration")?.SetAttributeValue("user-authorized", _client.Authorized ? "true" : "false");
            return Response(info.Attributes(), info.Elements());
        }

        private XElement CheckPromoCode()
        {
            string code = Value("promo-code") ?? Value("code");
            XElement promo = _state.Data.Element("promo-codes")?.Elements("promo-code").FirstOrDefault(p => (string)p.Attribute("code") == code);
            string result, text;
            if (promo == null)
            {
                result = "retry";
                text = "Promo code " + code + " is not known";
            }
            else if (_client.UsedPromoCodes.Contains(code))
            {
                result = "rejected";
                text = "Promo code " + code + " was already used";
            }
            else
            {
                int points = (int)promo.Attribute("points");
                _client.UsedPromoCodes.Add(code);
                _client.Points += points;
                result = "accepted";
                text = "You got " + points + " points";
                _client.Messages.Add("Promo code " + code + ": +" + points);
            }
            return Response(new XAttribute("result", result), new XElement("result", new XAttribute("value", result), result),
                            new XElement("result-text", new XCData(text)));
        }

        private XElement InvitePromoCode()
        {
            NewInviteCodeIfExpired(_client);
            return Response(new XAttribute("code", _client.InviteCode), new XAttribute("expiration-timestamp", _client.InviteCodeExpiration),
                            new XElement("invite-friend-promo-code", new XAttribute("code", _client.InviteCode),
                                         new XAttribute("expiration-timestamp", _client.InviteCodeExpiration)));
        }

        public static void NewInviteCodeIfExpired(Client client)
        {
            if (client.InviteCodeExpiration < State.Now)
            {
                client.InviteCode = 100000 + client.PublicId * 7 % 900000;
                client.InviteCodeExpiration = State.Now + 30L * 24 * 3600 * 1000;
            }
        }

        private XElement RestoreAccount()
        {
            string email = Value("email"), phone = Value("phone");
            Client found = _state.Clients.Values.FirstOrDefault(c => c != _client &&
                c.Answers.Values.Any(a => (!string.IsNullOrEmpty(email) && a == email) || (!string.IsNullOrEmpty(phone) && a == phone)));
            if (found == null)
                return Response(new XAttribute("success", "false"), "No account with these data");
            _client.Points += found.Points;
            found.Points = 0;
            return Response(new XAttribute("success", "true"), "Your points were restored: " + _client.Points);
        }

        private XElement AddDeliveryOrder()
        {
            // the sum of the cart as the server's menu prices it, and the delivery price unless the order is large enough
            XElement menu = _state.Data.Element("menu");
            var items = new Newtonsoft.Json.Linq.JArray();
            decimal total = 0;
            foreach (XElement item in _request.Element("items")?.Elements("item") ?? Enumerable.Empty<XElement>())
            {
                XElement menuItem = menu?.Descendants("menu-item").FirstOrDefault(m => (string)m.Attribute("id") == (string)item.Attribute("id"));
                if (menuItem == null)
                    return Response(new XAttribute("accepted", "false"), new XElement("result-text", new XCData("Item " + item.Attribute("id") + " is not on the menu")));
                total += (decimal)menuItem.Attribute("price") * ((int?)item.Attribute("count") ?? 1);
                items.Add(new Newtonsoft.Json.Linq.JObject { ["id"] = (string)item.Attribute("id"), ["count"] = (int?)item.Attribute("count") ?? 1 });
            }
            if (total == 0)
                return Response(new XAttribute("accepted", "false"), new XElement("result-text", new XCData("The cart is empty")));
            if (Value("delivery-type") != "pick-up" && total < ((decimal?)menu?.Attribute("delivery-price-free-after") ?? decimal.MaxValue))
                total += (decimal?)menu?.Attribute("delivery-price") ?? 0;
            var order = new Order { Id = _state.NextId(), ClientId = _client.ClientId, ProcessType = Value("delivery-type") == "pick-up" ? "PICKUP" : "DELIVERY",
                              PaymentType = Value("payment-type"), Total = total, Items = items };
            _state.Orders[order.Id] = order;
            return Response(new XAttribute("accepted", "true"), new XAttribute("order-id", order.Id),
                            new XElement("result-text", new XCData("Order " + order.Id + " accepted")));
        }

        private XElement DigitalCode()
        {
            string qr = Value("qr-code");
            int code = Math.Abs((qr ?? "").Aggregate(17, (h, c) => unchecked(h * 31 + c))) % 1000000;
            _client.DigitalCodes[qr ?? ""] = code.ToString("D6");
            return Response(new XAttribute("code", code.ToString("D6")), new XElement("code", new XAttribute("value", code.ToString("D6")), code.ToString("D6")));
        }

        private XElement Form()
        {
            string id = Value("form-id");
            XElement form = _state.Data.Element("forms")?.Elements("form").FirstOrDefault(f => (string)f.Attribute("id") == id);
            return form == null ? Error("bad-request") : Response(new XElement(form));
        }

        private XElement SubmitForm()
        {
            var filled = new FilledForm { Id = _state.NextId(), FormId = Convert.ToInt32(Value("form-id") ?? "0"), CardId = Convert.ToInt32(Value("card-id") ?? "0") };
            foreach (XElement entered in _request.Descendants("entered-answer"))
                filled.Answers[(int)entered.Attribute("question-id")] = entered.Element("answer")?.Value ?? entered.Value;
            _client.FilledForms.Add(filled);
            return Response(new XAttribute("success", "true"), new XAttribute("filled-form-id", filled.Id), "Thank you, the form is sent");
        }

        private XElement Bills()
        {
            var billing = new XElement(_state.Data.Element("billing"));
            billing.Descendants("bill").Where(b => _client.PaidBills.Contains((string)b.Attribute("tech-name"))).Remove();
            return Response(billing.Attributes(), billing.Elements());
        }

        // a zone of the data is noted as the client's; the data's pause-minutes then keep the client from sending more for that long
        private XElement GeofenceTriggered()
        {
            int zone = Convert.ToInt32(Value("geofence-id") ?? "0");
            int pause = (int?)_state.Data.Element("geofences")?.Attribute("pause-minutes") ?? 0;
            if (_state.Geofences.All(g => State.Id(g) != zone))
                return Response();
            _client.GeofenceTriggers.Add(zone);
            return Response(pause > 0 ? new XElement("disable-geofencing", new XAttribute("until-timestamp", State.Now + pause * 60000L)) : null);
        }

        private string Value(string name)
        {
            XAttribute attribute = _request.DescendantsAndSelf().Attributes(name).FirstOrDefault();
            if (attribute != null)
                return attribute.Value;
            XElement element = _request.Descendants(name).FirstOrDefault();
            return element == null ? null : (string)element.Attribute("value") ?? element.Value;
        }

        private XElement Copy(string name) => new XElement(_state.Data.Element(name) ?? new XElement(name));

        private static XElement Response(params object[] content) => new XElement("response", content);

        private static XElement Error(string errorType) => new XElement("error", new XAttribute("error-type", errorType));

        public static string Decimal(decimal value) => value.ToString("0.00", CultureInfo.InvariantCulture);
    }
}
