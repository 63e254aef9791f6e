/*
 * Builds the Instagram OAuth authorize address and checks in the background whether the signed-in
 * user follows the page of a FollowInstagramCard, reporting the result to LpBackend. AuthorizeUri
 * gives the page where the user gets a token. CheckFollow reads the token from
 * LpBackend.Instance.InstagramAccessToken, so it must be stored there before the check can run.
 */
using System.Linq;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using Newtonsoft.Json.Linq;

namespace TorriDor.Modules.SocialNetworks.Instagram
{
    /// <summary>Instagram: веб-авторизация и проверка подписки на страницу карточки FollowInstagramCard</summary>
    public static class InstagramUtils
    {
        /// <summary>
        /// Must be assigned before AuthorizeUri is called, because it is concatenated into the
        /// address as is, without escaping.
        /// </summary>
        public static string ClientId = "";
        public const string RedirectUri = "https://www.instagram.com/";

        public static string AuthorizeUri()
        {
            // response_type=token asks for the OAuth implicit grant, so the token comes back in
            // the redirect address. The relationships scope is what the follows request below
            // needs.
            return "https://api.instagram.com/oauth/authorize/?client_id=" + ClientId + "&redirect_uri=" + RedirectUri +
                   "&response_type=token&scope=relationships";
        }

        public static void CheckFollow(FollowInstagramCard card)
        {
            string token = LpBackend.Instance.InstagramAccessToken;
            // With no card or no token it returns without calling OnExitFollowInstagramScreen, so
            // the caller gets no result at all.
            if (card == null || string.IsNullOrEmpty(token))
                return;
            // The request runs on a thread-pool thread, so OnExitFollowInstagramScreen is also
            // called off the UI thread.
            System.Threading.Tasks.Task.Run(() =>
            {
                JObject response = SocialNetworkRequester.Get("https://api.instagram.com/v1/users/self/follows?access_token=" + token);
                var follows = response?["data"] as JArray;
                // A page counts as followed if PageId equals either the numeric id or the username
                // of any followed user. A null response or a missing "data" array gives false.
                bool followed = follows != null && follows.Any(user =>
                    (string)user["id"] == card.PageId || (string)user["username"] == card.PageId);
                LpLogger.LOG_I("Instagram follow check for card " + card.Id + ": " + followed);
                LpBackend.Instance.OnExitFollowInstagramScreen(followed, card);
            });
        }
    }
}
