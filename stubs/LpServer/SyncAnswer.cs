// Stand-in LP server: the sync answer (points, pendings, sections and cards as deltas against what the
// client knows, loyalty cards with fresh validation codes, personal info, likes, messages).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace LpServer
{
    public class SyncAnswer
    {
        private readonly State _state;
        private readonly Client _client;
        private readonly XElement _request;

        public SyncAnswer(State state, Client client, XElement request)
        {
            _state = state;
            _client = client;
            _request = request;
        }

        public XElement Build()
        {
            ReadAnswers(_client, _request);
            ReadFeedback();
            _client.SubscriptionToPush = (bool?)_request.Element("subscription-to-push")?.Attribute("value") ?? _client.SubscriptionToPush;
            XElement uses = ApplyPendings();
            XElement messages = Messages();
            XElement data = _state.Data;
            var answer = new XElement("response",
                new XAttribute("protocol-version", "9"),
                new XAttribute("current-server-timestamp", State.Now),
                new XElement("points", new XAttribute("amount", _client.Points)),
                new XElement("start-present", new XAttribute("start-present-id", 0), new XAttribute("can-use-now", "true")),
                new XElement("features", data.Element("features")?.Elements("feature")),
                new XElement("subscription-to-push", new XAttribute("value", _client.SubscriptionToPush ? "true" : "false"), _client.SubscriptionToPush ? "true" : "false"),
                // the app asks to rate it in the store once the client has used a present or validated a card
                new XElement("show-leave-comment-in-app-store-messagebox", new XAttribute("value", _client.ValidatedACard ? "true" : "false")),
                // the "how to get a present" hint stops once the client has used a present
                new XElement("user-validated-present", new XAttribute("value", _client.ValidatedAPresent ? "true" : "false")),
                PromoCode(),
                PersonalInfo(),
                uses,
                Likes());
            foreach (XElement card in data.Element("loyalty-cards")?.Elements() ?? Enumerable.Empty<XElement>())
                answer.Add(LoyaltyCard(card));
            answer.Add(Sections(), Coupons(),
                new XElement("log-server", new XAttribute("url", _state.Url)),
                new XElement("image-servers", new XElement("image-server", new XAttribute("url", _state.Url + "/img"), new XAttribute("priority", 1))),
                new XElement("payment-processing-server", new XAttribute("url", _state.Url + "/pp/"), new XAttribute("payment-gate-min-amount", "1.00")),
                new XElement("time-zone-info", new XAttribute("offset", (string)data.Attribute("time-zone") ?? "UTC+03:00")),
                messages);
            // the DO processes are fetched again (processes request) while the client has not got their current version
            if (_client.ProcessesVersion != DoAnswers.ProcessesVersion(_state))
                answer.Add(new XElement("update-digital-ordering-processes"));
            // the gift certificates are fetched (sync-gift-certificates) while the client has not got them
            if (!_client.GotGiftCertificates && data.Element("features")?.Elements("feature").Any(f => State.Attr(f, "name") == "gift-certificates") == true)
                answer.Add(new XElement("update-gift-certificates"));
            // the zones are fetched (sync-geofences) while the client has not got their current version
            if (_state.Geofences.Count > 0 && _client.GeofencesVersion != _state.GeofencesVersion)
                answer.Add(new XElement("update-geofences"));
            return answer;
        }

        public static void ReadAnswers(Client client, XElement request)
        {
            foreach (XElement entered in request.Descendants("entered-answer"))
            {
                client.Answers[(int)entered.Attribute("question-id")] = entered.Element("answer")?.Value ?? entered.Value;
                client.UserDataTimestamp = State.Now;
            }
        }

        private void ReadFeedback()
        {
            foreach (XElement record in _request.Element("feedback-records")?.Elements("feedback-record") ?? Enumerable.Empty<XElement>())
                _client.Feedbacks.Add(new Feedback
                {
                    Type = (string)record.Attribute("type"), Grade = (int?)record.Attribute("grade") ?? 0, Text = record.Value,
                    Timestamp = (long?)record.Attribute("timestamp") ?? 0, SalesOutletId = (int?)record.Attribute("sales-outlet-id") ?? -1,
                    ClientCouponId = (int?)record.Attribute("client-coupon-id") ?? 0, OrderId = (int?)record.Attribute("order-id") ?? 0,
                });
        }

        // the client's likes are kept, and each one it sends is acknowledged, so that it does not send it again
        private XElement Likes()
        {
            var likes = new XElement("social-networks-likes");
            foreach (XElement like in _request.Element("social-networks-likes")?.Elements("like") ?? Enumerable.Empty<XElement>())
            {
                _client.Likes[State.Id(like, "card-id")] = (string)like.Attribute("network");
                likes.Add(new XElement(like));
            }
            return likes;
        }

        private XElement ApplyPendings()
        {
            var uses = new XElement("uses");
            foreach (XElement pending in _request.Element("uses")?.Elements("use") ?? Enumerable.Empty<XElement>())
            {
                string type = (string)pending.Attribute("type");
                int cardId = (int?)pending.Attribute("card-id") ?? 0;
                string error = null;
                switch (type)
                {
                    case "bonuscard":
                        // the amount comes in units of 1/multiplier (100: kopecks); the card's points-percent of the sum comes back as points
                        XElement bonusCard = _state.Data.Element("loyalty-cards")?.Elements("bonuscard").FirstOrDefault(c => State.Id(c, "card-id") == cardId);
                        _client.Points += (int)(Decimal(pending, "amount") / Math.Max(1, Decimal(pending, "multiplier")) * ((int?)bonusCard?.Attribute("points-percent") ?? 0) / 100);
                        break;
                    case "present":
                        XElement present = _state.Card(cardId);
                        int price = (int?)present?.Element("coupon-price")?.Attribute("value") ?? int.MaxValue;
                        if (present == null || _client.UsedPresents.Contains(cardId))
                            error = "The present is not available";
                        else if (price > _client.Points)
                            error = "Not enough points";
                        else
                        {
                            _client.Points -= price;
                            _client.ValidatedAPresent = true;
                            if ((string)present.Element("move-to-hidden-after-use")?.Attribute("value") != "false")
                                _client.UsedPresents.Add(cardId);
                        }
                        break;
                    case "pay-with-points-card":
                        int spent = (int)Decimal(pending, "points-spent");
                        if (spent > _client.Points)
                            error = "Not enough points";
                        else
                            _client.Points -= spent;
                        break;
                    case "discountcard":
                        break;
                    default:
                        continue;
                }
                if (error == null && !_client.ValidatedACard)
                    _client.FirstUseClientCouponId = (int?)pending.Attribute("client-coupon-id") ?? 0;
                _client.ValidatedACard |= error == null;
                uses.Add(new XElement("use", new XAttribute("type", type), new XAttribute("card-id", cardId),
                    new XAttribute("accepted", error == null ? "true" : "false"),
                    new XAttribute("client-timestamp", (string)pending.Attribute("client-timestamp") ?? "0"),
                    error == null ? null : new XElement("error-cause", new XCData(error))));
            }
            return uses;
        }

        private static decimal Decimal(XElement element, string name) =>
            decimal.TryParse(((string)element.Attribute(name) ?? "0").Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out decimal value) ? value : 0;

        private XElement PromoCode()
        {
            XElement promoCodes = _state.Data.Element("promo-codes");
            bool enabled = promoCodes != null && _client.UsedPromoCodes.Count == 0;
            return new XElement("enter-promo-code", new XAttribute("enabled", enabled ? "true" : "false"),
                new XElement("text-to-ask-promo-code", new XCData((string)promoCodes?.Attribute("text-to-ask") ?? "")),
                new XElement("text-do-you-have-promo-code", new XCData((string)promoCodes?.Attribute("text-do-you-have") ?? "")));
        }

        private XElement PersonalInfo()
        {
            var questions = _state.Data.Element("partner-info")?.Descendants("question").ToDictionary(q => State.Id(q), q => (string)q.Attribute("type"))
                            ?? new Dictionary<int, string>();
            return new XElement("current-personal-info", new XAttribute("last-edit-timestamp", _client.UserDataTimestamp),
                _client.Answers.Where(a => questions.ContainsKey(a.Key)).Select(a =>
                    new XElement("entered-answer", new XAttribute("question-id", a.Key), new XAttribute("type", questions[a.Key]),
                        new XElement("answer", new XCData(a.Value)))));
        }

        private XElement LoyaltyCard(XElement template)
        {
            var card = new XElement(template);
            card.Attribute("points-percent")?.Remove();
            var codes = new XElement("validation-codes");
            for (int i = 0; i < 3; i++)
                codes.Add(new XElement("validation", new XAttribute("client-coupon-id", _client.NextValidationId++),
                    new XAttribute("generation-timestamp", State.Now), new XAttribute("server-id", _state.NextId())));
            card.Element("validation-codes")?.Remove();
            card.Add(codes);
            return card;
        }

        private XElement Sections()
        {
            XElement sections = _state.Data.Element("sections");
            var known = Known("section", "id", _client.KnownSections);
            var add = new XElement("add");
            var update = new XElement("update");
            var remove = new XElement("remove");
            var ids = new HashSet<int>();
            foreach (XElement section in sections.Elements("section"))
            {
                int id = State.Id(section);
                long version = (long?)section.Attribute("version") ?? 1;
                ids.Add(id);
                if (!known.TryGetValue(id, out long knownVersion))
                    add.Add(section);
                else if (knownVersion != version)
                    update.Add(section);
                _client.KnownSections[id] = version;
            }
            foreach (int id in known.Keys.Where(id => !ids.Contains(id)))
            {
                remove.Add(new XElement("section", new XAttribute("id", id)));
                _client.KnownSections.Remove(id);
            }
            return new XElement("sections", sections.Attributes(), add, update, remove);
        }

        private XElement Coupons()
        {
            var known = Known("coupon", "card-id", _client.KnownCards);
            XElement shown = Lists("shown", "from-shown-to-hidden");
            XElement hidden = Lists("hidden", "from-hidden-to-shown");
            var ids = new HashSet<int>();
            foreach (XElement card in _state.Cards)
            {
                int id = State.Id(card, "card-id");
                long version = (long?)card.Attribute("version") ?? 1;
                bool hide = _client.UsedPresents.Contains(id) || (string)card.Attribute("hidden") == "true";
                ids.Add(id);
                XElement toSend = new XElement(card);
                toSend.Attribute("hidden")?.Remove();
                if ((string)card.Attribute("type") == "invite-friend")
                    InviteTexts(toSend);
                bool wasHidden = _client.HiddenCards.Contains(id);
                if (!known.TryGetValue(id, out long knownVersion))
                    (hide ? hidden : shown).Element("add").Add(toSend);
                else if (hide && !wasHidden)
                    shown.Element("from-shown-to-hidden").Add(new XElement("coupon", new XAttribute("card-id", id), new XAttribute("type", (string)card.Attribute("type"))));
                else if (knownVersion != version)
                    (hide ? hidden : shown).Element("update").Add(toSend);
                _client.KnownCards[id] = version;
                if (hide) _client.HiddenCards.Add(id); else _client.HiddenCards.Remove(id);
            }
            foreach (int id in known.Keys.Where(id => !ids.Contains(id)))
            {
                (_client.HiddenCards.Contains(id) ? hidden : shown).Element("remove").Add(new XElement("coupon", new XAttribute("card-id", id)));
                _client.KnownCards.Remove(id);
                _client.HiddenCards.Remove(id);
            }
            return new XElement("coupons", hidden, shown);
        }

        // the invite card's links, SMS text and wall texts carry the client's own invite code in place of {0}
        private void InviteTexts(XElement card)
        {
            LpAnswers.NewInviteCodeIfExpired(_client);
            foreach (XElement text in card.Descendants().Where(e => e.Name == "lplink" || e.Name == "qrcode-link" || e.Name == "sms-text" || e.Name == "walltext"))
                text.ReplaceNodes(new XCData(string.Format(text.Value, _client.InviteCode)));
        }

        private static XElement Lists(string name, string move) =>
            new XElement(name, new XElement("add"), new XElement("update"), new XElement("remove"), new XElement(move));

        // what the client says it has (its sync request), else what this server sent it before
        private Dictionary<int, long> Known(string element, string idName, Dictionary<int, long> sent)
        {
            var listed = _request.Descendants(element).Where(e => e.Attribute(idName) != null && e.Attribute("version") != null).ToList();
            if (listed.Count == 0)
                return new Dictionary<int, long>(sent);
            var known = new Dictionary<int, long>();
            foreach (XElement e in listed)
                known[(int)e.Attribute(idName)] = (long)e.Attribute("version");
            return known;
        }

        private XElement Messages()
        {
            var messages = new XElement("messages", _client.Messages.Select(m => new XElement("message", new XAttribute("type", "text-plain"), m)));
            _client.Messages.Clear();
            // the data's messages go once to each client, after its first accepted card use; a points message brings its points,
            // the feedback form asks about that use
            if (_client.ValidatedACard && !_client.GotDataMessages)
            {
                foreach (XElement message in _state.Data.Element("messages")?.Elements("message") ?? Enumerable.Empty<XElement>())
                {
                    var toSend = new XElement(message);
                    if ((string)message.Attribute("type") == "feedback-form")
                        toSend.SetAttributeValue("client-coupon-id", _client.FirstUseClientCouponId);
                    _client.Points += (int?)message.Attribute("points") ?? 0;
                    messages.Add(toSend);
                }
                _client.GotDataMessages = true;
            }
            return messages;
        }
    }
}
