/*
 * Builds the Vkontakte implicit-flow login address and runs two background API calls with a
 * SocialAccount's token: groups.isMember for a follow-group card and wall.post for sharing. Both
 * go through SocialNetworkRequester on a pool thread and pin the API version from
 * VkontakteAuth.ApiVersion. A confirmed membership stores a Like on the account and tells
 * LpBackend, passing the success message along. A successful post is recorded as a "vk"
 * SocialPost.
 */
using System.Collections.Specialized;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;

namespace BackendLibrary.SocialNetworks.Vkontakte
{
    /// <summary>Авторизация ВКонтакте через веб-страницу (implicit flow, токен в blank.html#access_token=...)</summary>
    public static class VkontakteAuth
    {
        public static string ClientId = "";
        public const string RedirectUri = "https://oauth.vk.com/blank.html";
        /// <summary>
        /// Shared by the login address and each API call here, so changing it moves all of them to
        /// another reply format at once.
        /// </summary>
        public const string ApiVersion = "5.52";

        public static string AuthorizeUri()
        {
            // RedirectUri is appended without escaping.
            return "https://oauth.vk.com/authorize?client_id=" + ClientId + "&scope=wall,groups,offline&redirect_uri=" + RedirectUri +
                   "&display=mobile&v=" + ApiVersion + "&response_type=token";
        }
    }

    public static class VkontakteLike
    {
        /// <summary>Проверяет членство в группе; при успехе лайк запоминается и карточка уходит в скрытые</summary>
        public static void CheckUserJoinedVkontakte(string groupId, string successMessage, int cardId, SocialAccount account, bool fromScreen)
        {
            if (account == null || string.IsNullOrEmpty(account.AccessToken) || string.IsNullOrEmpty(groupId))
                return;
            System.Threading.Tasks.Task.Run(() =>
            {
                JObject response = SocialNetworkRequester.Get("https://api.vk.com/method/groups.isMember?group_id=" + groupId +
                                                              "&v=" + VkontakteAuth.ApiVersion + "&access_token=" + account.AccessToken);
                // Only a response value whose text is "1" counts as joined. Zero, any other value,
                // or a null reply from a failed request count as not joined.
                bool joined = response?["response"] != null && response["response"].ToString() == "1";
                LpLogger.LOG_I("Vkontakte group check for card " + cardId + ": " + joined + (fromScreen ? " (from screen)" : ""));
                if (!joined)
                    return;
                // The card's existing Like is reused if present, and AddLike replaces by CardId,
                // so one entry per card remains.
                var like = account.FindLikeByCardId(cardId) ?? new Like(cardId, groupId, true, false);
                like.IsLiked = true;
                like.NeedToCheckLike = false;
                account.AddLike(like);
                // The backend is told for every confirmed card id, without first looking the card
                // up.
                LpBackend.Instance.OnExitFollowGroupVkontakteScreen(true, successMessage, cardId);
            });
        }
    }

    public static class VkontaktePost
    {
        public static void PostMessage(SocialAccount account, SocialMessage message)
        {
            if (account == null || string.IsNullOrEmpty(account.AccessToken))
            {
                LpLogger.LOG_W("VkontaktePost: not logged in");
                return;
            }
            System.Threading.Tasks.Task.Run(() =>
            {
                JObject response = SocialNetworkRequester.Post("https://api.vk.com/method/wall.post",
                    new NameValueCollection
                    {
                        { "message", message.Message }, { "attachments", message.Link },
                        { "v", VkontakteAuth.ApiVersion }, { "access_token", account.AccessToken }
                    });
                // The link goes in as the attachments parameter. Only a reply with a response
                // field records a SocialPost; null or an error reply records nothing.
                if (response?["response"] != null)
                    LpBackend.Instance.AddSocialPost(new SocialPost("vk", message.Message));
            });
        }
    }
}
