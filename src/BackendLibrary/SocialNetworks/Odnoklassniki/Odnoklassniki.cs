/*
 * Builds Odnoklassniki web-login and share-page addresses and posts to the user's stream through
 * the fb.do method mediatopic.post. Posting runs on a pool thread via SocialNetworkRequester. It
 * records an "odk" SocialPost with LpBackend only when a reply arrives without error_code.
 */
using System;
using System.Collections.Specialized;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;

namespace BackendLibrary.SocialNetworks.Odnoklassniki
{
    /// <summary>Одноклассники: веб-авторизация и публикация через страницу "поделиться"</summary>
    public static class OdnoklassnikiAuth
    {
        public static string ClientId = "";
        public const string RedirectUri = "https://ok.ru/blank.html";

        /// <summary>
        /// This is a property, read on each access, and RedirectUri is appended without escaping.
        /// </summary>
        public static string AuthorizeUri => "https://connect.ok.ru/oauth/authorize?client_id=" + ClientId +
                                             "&scope=VALUABLE_ACCESS;PUBLISH_TO_STREAM&response_type=token&layout=m&redirect_uri=" + RedirectUri;

        /// <summary>Ссылка на публикацию без API (открывается в браузере)</summary>
        public static string PostUriWithoutApi(InviteFriendCard card)
        {
            // A null link or wall text becomes an empty string first, because Uri.EscapeDataString
            // throws on null.
            return "https://connect.ok.ru/offer?url=" + Uri.EscapeDataString(card.LpLink ?? "") +
                   "&description=" + Uri.EscapeDataString(card.GetWallText(SocialAccount.SocialNetworkType.Odnoklassniki) ?? "");
        }
    }

    public static class OdnoklassnikiPost
    {
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            if (account == null || string.IsNullOrEmpty(account.AccessToken))
            {
                LpLogger.LOG_W("OdnoklassnikiPost: not logged in");
                return;
            }
            System.Threading.Tasks.Task.Run(() =>
            {
                // The attachment is one compact JSON object whose media array holds a text block
                // and then a link block, e.g.
                // {"media":[{"type":"text","text":"Hi"},{"type":"link","url":"..."}]}.
                string attachment = new JObject { ["media"] = new JArray(
                    new JObject { ["type"] = "text", ["text"] = message.Message },
                    new JObject { ["type"] = "link", ["url"] = message.Link }) }.ToString(Newtonsoft.Json.Formatting.None);
                JObject response = SocialNetworkRequester.Post("https://api.ok.ru/fb.do",
                    new NameValueCollection
                    {
                        { "method", "mediatopic.post" }, { "type", "USER" }, { "attachment", attachment },
                        { "application_key", OdnoklassnikiAuth.ClientId }, { "access_token", account.AccessToken }, { "format", "json" }
                    });
                // Null means the request or JSON parse failed. A parsed reply counts as success
                // only when it has no error_code.
                if (response != null && response["error_code"] == null)
                    LpBackend.Instance.AddSocialPost(new SocialPost("odk", message.Message));
            });
        }
    }
}
