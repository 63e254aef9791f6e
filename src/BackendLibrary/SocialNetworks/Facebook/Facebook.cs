/*
 * Builds the Facebook web-login address and runs two background Graph API calls with a
 * SocialAccount's access token. The first checks whether the user likes a group page, and the
 * second posts to the user's feed. Both calls go through SocialNetworkRequester on a pool thread,
 * so the caller returns at once and results reach LpBackend later. A positive like check records a
 * Like on the account, and a post that returns an id is recorded as an "fb" SocialPost.
 */
using System;
using System.Collections.Specialized;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;

namespace BackendLibrary.SocialNetworks.Facebook
{
    /// <summary>Авторизация Facebook через веб-страницу (токен приходит в redirect_uri)</summary>
    public static class FacebookAuth
    {
        public static string ClientId = "";
        public const string RedirectUri = "https://www.facebook.com/connect/login_success.html";

        public static string AuthorizeUri()
        {
            // The redirect URI is escaped because it is itself a query value. ClientId is read on
            // each call, so assigning it later changes every address built after that.
            return "https://m.facebook.com/dialog/oauth?client_id=" + ClientId + "&redirect_uri=" + Uri.EscapeDataString(RedirectUri) +
                   "&response_type=token&scope=public_profile,email,user_likes,publish_actions";
        }
    }

    public static class FacebookLike
    {
        /// <summary>Проверяет, отмечена ли страница группы как понравившаяся; при успехе карточка уходит в скрытые</summary>
        public static void CheckUserJoinedFacebook(string groupId, string successMessage, int cardId, SocialAccount account, bool fromScreen)
        {
            if (account == null || string.IsNullOrEmpty(account.AccessToken) || string.IsNullOrEmpty(groupId))
                return;
            System.Threading.Tasks.Task.Run(() =>
            {
                JObject response = SocialNetworkRequester.Get("https://graph.facebook.com/me/likes/" + groupId + "?access_token=" + account.AccessToken);
                var data = response?["data"] as JArray;
                // A non-empty data array means the page is among the user's likes. A failed
                // request gives null here and counts as not joined.
                bool joined = data != null && data.Count > 0;
                LpLogger.LOG_I("Facebook like check for card " + cardId + ": " + joined + (fromScreen ? " (from screen)" : ""));
                if (!joined)
                    return;
                // The card's existing Like is reused if there is one, and AddLike replaces any
                // entry with the same CardId, so the account keeps one Like per card.
                var like = account.FindLikeByCardId(cardId) ?? new Like(cardId, groupId, true, false);
                like.IsLiked = true;
                like.NeedToCheckLike = false;
                account.AddLike(like);
                // The backend is told only when the card is a FollowGroupFacebookCard; for any
                // other card the Like is just stored.
                var card = LpBackend.Instance.GetCard(cardId) as FollowGroupFacebookCard;
                if (card != null)
                    LpBackend.Instance.OnExitFollowGroupFacebookScreen(card, like, true);
            });
        }
    }

    public static class FacebookPost
    {
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            if (account == null || string.IsNullOrEmpty(account.AccessToken))
            {
                LpLogger.LOG_W("FacebookPost: not logged in");
                return;
            }
            System.Threading.Tasks.Task.Run(() =>
            {
                JObject response = SocialNetworkRequester.Post("https://graph.facebook.com/me/feed",
                    new NameValueCollection { { "message", message.Message }, { "link", message.Link }, { "access_token", account.AccessToken } });
                // Only a reply carrying the new post's id records a SocialPost. A null response or
                // a reply without id records nothing.
                if (response?["id"] != null)
                    LpBackend.Instance.AddSocialPost(new SocialPost("fb", message.Message));
            });
        }
    }
}
