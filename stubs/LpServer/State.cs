// Stand-in LP server: its data (lp-data.xml) and its in-memory state (clients, points, promo codes, orders, bills).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace LpServer
{
    public class Client
    {
        public string ClientId;
        public int PublicId;
        public int Points;
        public int CityId;
        public int LanguageId;
        public string Phone;
        public string Name;
        public string Surname;
        public bool Authorized;
        public string SmsCode;
        public int InviteCode;
        public long InviteCodeExpiration;
        public long UserDataTimestamp;
        public long ProcessesVersion;
        public bool GotGiftCertificates;
        public long? GeofencesVersion; // the zones' version the client fetched (sync-geofences)
        public readonly List<int> GeofenceTriggers = new List<int>();
        public bool SubscriptionToPush = true;
        public bool ValidatedACard;
        public int FirstUseClientCouponId; // the client coupon id of its first accepted card use, that the feedback message asks about
        public bool GotDataMessages; // the data's messages, sent once after the first accepted card use
        public bool ValidatedAPresent;
        public readonly Dictionary<int, string> Answers = new Dictionary<int, string>();
        public readonly HashSet<int> UsedPresents = new HashSet<int>();
        public readonly HashSet<string> UsedPromoCodes = new HashSet<string>();
        public readonly HashSet<string> PaidBills = new HashSet<string>();
        public readonly List<string> Messages = new List<string>();
        public readonly List<Feedback> Feedbacks = new List<Feedback>();
        public readonly List<FilledForm> FilledForms = new List<FilledForm>();
        public int NextValidationId = 1;
        public readonly Dictionary<int, long> KnownCards = new Dictionary<int, long>();
        public readonly HashSet<int> HiddenCards = new HashSet<int>();
        public readonly Dictionary<string, string> UrlTokens = new Dictionary<string, string>(); // token -> token-type
        public readonly Dictionary<string, string> DigitalCodes = new Dictionary<string, string>(); // qr string -> digital code
        public readonly Dictionary<int, long> KnownSections = new Dictionary<int, long>();
        public readonly Dictionary<int, string> BankCards = new Dictionary<int, string>(); // id -> mask
        public readonly Dictionary<int, string> Likes = new Dictionary<int, string>(); // card id -> network (vk, fb, instagram, tripadvisor)
    }

    public class Feedback
    {
        public string Type;
        public int Grade;
        public string Text;
        public long Timestamp;
        public int SalesOutletId = -1;
        public int ClientCouponId;
        public int OrderId;
    }

    public class FilledForm
    {
        public int Id;
        public int FormId;
        public int CardId;
        public readonly Dictionary<int, string> Answers = new Dictionary<int, string>();
    }

    public class Order
    {
        public int Id;
        public int Version = 1;
        public string ClientId;
        public string Status = "ACCEPTED";
        public string ProcessType;
        public string PaymentType;
        public decimal Total;
        public bool Paid;
        public Newtonsoft.Json.Linq.JArray Items;
        public string Date, TimeFrom, TimeTo;
    }

    public class Payment
    {
        public int Id;
        public string ClientId;
        public decimal Amount;
        public int OrderId;
        public string Handler;
        public string BillTechName;
    }

    // kept as JSON (its fields, not its data) in a device folder that is kept between runs
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.Fields)]
    public class State
    {
        [Newtonsoft.Json.JsonIgnore] public readonly XElement Data;
        public readonly string Url;
        public readonly Dictionary<string, Client> Clients = new Dictionary<string, Client>();
        public readonly Dictionary<int, Order> Orders = new Dictionary<int, Order>();
        public readonly Dictionary<int, Payment> Payments = new Dictionary<int, Payment>();
        public readonly List<string> Logs = new List<string>();
        /// <summary>Payment gateway answers are billing: unpaid unless a test's own call sets this.</summary>
        public bool PaymentsSucceed;
        private int _nextId = 1;

        public State(XElement data, string url)
        {
            Data = data;
            Url = url;
        }

        public int NextId() => _nextId++;

        public static long Now => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public Client Register(string lastClientId = null)
        {
            // the app sends the client id that it had: that client is kept, and as the app starts from an empty model it gets everything again
            if (Find(lastClientId) is Client known)
            {
                known.KnownCards.Clear();
                known.HiddenCards.Clear();
                known.KnownSections.Clear();
                known.ProcessesVersion = 0;
                known.GotGiftCertificates = false;
                return known;
            }
            int n = NextId();
            var client = new Client
            {
                ClientId = "c" + n + "-" + Guid.NewGuid().ToString("N").Substring(0, 8),
                PublicId = 1000 + n,
                Points = (int?)Data.Element("points")?.Attribute("start") ?? 0,
                CityId = Cities.Count == 1 ? Id(Cities[0]) : 0,
                LanguageId = Languages.Count == 1 ? Id(Languages[0]) : 0,
            };
            Clients[client.ClientId] = client;
            return client;
        }

        public Client Find(string clientId)
        {
            return clientId != null && Clients.TryGetValue(clientId, out var client) ? client : null;
        }

        // what a client can choose as its city: the cities and, where a city has them, its districts
        public List<XElement> Cities => (Data.Element("cities")?.Elements("city") ?? Enumerable.Empty<XElement>())
            .Concat(Data.Element("districts")?.Elements("district") ?? Enumerable.Empty<XElement>()).ToList();
        public List<XElement> Languages => Data.Element("languages")?.Elements("language").ToList() ?? new List<XElement>();
        public IEnumerable<XElement> Cards => Data.Element("cards").Elements("coupon");
        public XElement Card(int id) => Cards.FirstOrDefault(c => Id(c, "card-id") == id);
        public List<XElement> Geofences => Data.Element("geofences")?.Elements("geofence").ToList() ?? new List<XElement>();
        public long GeofencesVersion => (long?)Data.Element("geofences")?.Attribute("version") ?? 0;

        public static int Id(XElement element, string name = "id") => (int?)element.Attribute(name) ?? 0;
        public static string Attr(XElement element, string name) => (string)element?.Attribute(name);
    }

    static class Images
    {
        // a blank 1x1 PNG for every image key
        public static byte[] Png(string key) =>
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==");
    }
}
