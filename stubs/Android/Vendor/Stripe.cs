// Stand-in for the Stripe Android SDK binding: keeps the publishable key and reads a token's JSON; no payment is made.
using System.Text.Json;

namespace Stripe
{
    public static class StripeClient
    {
        public static string DefaultPublishableKey { get; set; }
    }

    public class Card : Java.Lang.Object
    {
        public string Number { get; set; }
        public string Brand { get; set; }
    }

    public class Token : Java.Lang.Object
    {
        public string Id { get; set; }
        public Card Card { get; set; }

        public static Token FromJson(string json)
        {
            // Malformed JSON throws a JsonException here; the Stripe SDK's Token.fromString
            // returns null instead.
            using (var doc = JsonDocument.Parse(json))
            {
                var root = doc.RootElement;
                var token = new Token { Id = root.TryGetProperty("id", out var id) ? id.GetString() : null };
                if (root.TryGetProperty("card", out var card) && card.ValueKind == JsonValueKind.Object)
                {
                    token.Card = new Card
                    {
                        Number = card.TryGetProperty("number", out var n) ? n.GetString() : null,
                        Brand = card.TryGetProperty("brand", out var b) ? b.GetString() : null
                    };
                }
                return token;
            }
        }
    }
}
