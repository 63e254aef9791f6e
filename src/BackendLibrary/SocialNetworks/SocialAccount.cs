/*
 * Data-contract models for social network accounts: a SocialAccount with profile fields, a token
 * and a list of Like records keyed by card id, plus the Like, SocialMessage and SocialPost value
 * types and publishing dialog ids. DownloadUserInfo fills the profile of a Vkontakte or Facebook
 * account synchronously from that network's user endpoint and keeps old values for fields the
 * reply lacks. The network like checkers read and update Likes through FindLikeByCardId and
 * AddLike, which together hold at most one entry per card.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using BackendLibrary.LogFolder;
using Newtonsoft.Json.Linq;

namespace BackendLibrary.SocialNetworks
{
    /// <summary>Аккаунт пользователя в социальной сети (данные профиля, токен, лайки групп)</summary>
    [Serializable]
    [DataContract]
    public class SocialAccount
    {
        /// <summary>
        /// DownloadUserInfo handles only Vkontakte and Facebook. For any other value it returns
        /// without a request.
        /// </summary>
        public enum SocialNetworkType
        {
            Facebook,
            Vkontakte,
            Twitter,
            Odnoklassniki,
            Google
        }

        [DataMember]
        public SocialNetworkType NetworkType { get; private set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string BirthDate { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string PhotoLink { get; set; }

        [DataMember]
        public string AccessToken { get; set; }

        /// <summary>
        /// Created by the constructor. DataContract deserialization does not run constructors, so a
        /// restored account takes this list from the stored member instead.
        /// </summary>
        [DataMember]
        public List<Like> Likes { get; private set; }

        public SocialAccount(SocialNetworkType networkType)
        {
            NetworkType = networkType;
            Likes = new List<Like>();
        }

        public void AddLike(Like like)
        {
            if (like == null)
                return;
            // Removing entries with the same CardId first makes this an upsert. Adding a Like for
            // card 7 twice leaves one entry, the later object. Re-adding the object already stored
            // moves it to the end of the list.
            Likes.RemoveAll(l => l.CardId == like.CardId);
            Likes.Add(like);
        }

        public Like FindLikeByCardId(int cardId)
        {
            // Returns null when the card has no Like. The checkers then create a new one.
            return Likes.FirstOrDefault(like => like.CardId == cardId);
        }

        /// <summary>Загружает данные профиля (id, имя, фамилия, дата рождения, фото) по токену аккаунта</summary>
        public static void DownloadUserInfo(SocialAccount account)
        {
            if (account == null || string.IsNullOrEmpty(account.AccessToken))
                return;
            // Any network, parse or cast error is logged and swallowed. Fields assigned before the
            // failure keep their new values.
            try
            {
                string url;
                switch (account.NetworkType)
                {
                    case SocialNetworkType.Vkontakte:
                        url = "https://api.vk.com/method/users.get?fields=bdate,photo_200&v=5.52&access_token=" + account.AccessToken;
                        break;
                    case SocialNetworkType.Facebook:
                        url = "https://graph.facebook.com/me?fields=id,first_name,last_name,birthday,email,picture&access_token=" + account.AccessToken;
                        break;
                    default:
                        return;
                }
                string content;
                // Synchronous download: the calling thread blocks until the reply arrives.
                using (var wc = new WebClient())
                {
                    content = wc.DownloadString(url);
                }
                JObject response = JObject.Parse(content);
                // Vkontakte wraps users in a response array, so its first element is taken.
                // Facebook's reply is the user object itself. A missing array gives null and ends
                // with a warning.
                JToken user = account.NetworkType == SocialNetworkType.Vkontakte ? response["response"]?[0] : response;
                if (user == null)
                {
                    LpLogger.LOG_W("DownloadUserInfo: no user in answer of " + account.NetworkType);
                    return;
                }
                // Each field takes whichever of the two networks' key names is present and keeps
                // the old value when both are absent.
                account.Id = (string)(user["id"] ?? user["uid"]) ?? account.Id;
                account.FirstName = (string)user["first_name"] ?? account.FirstName;
                account.LastName = (string)user["last_name"] ?? account.LastName;
                account.BirthDate = (string)(user["bdate"] ?? user["birthday"]) ?? account.BirthDate;
                account.Email = (string)user["email"] ?? account.Email;
                // Vkontakte supplies photo_200 directly, while Facebook nests the address under
                // picture.data.url.
                account.PhotoLink = (string)(user["photo_200"] ?? user["picture"]?["data"]?["url"]) ?? account.PhotoLink;
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("DownloadUserInfo: " + account.NetworkType, ex);
            }
        }
    }

    /// <summary>Отметка о вступлении в группу/подписке по карточке (vk, fb, instagram, tripadvisor)</summary>
    [Serializable]
    [DataContract]
    public class Like
    {
        [DataMember]
        public int CardId { get; private set; }

        [DataMember]
        public string GroupId { get; private set; }

        [DataMember]
        public bool IsLiked { get; set; }

        [DataMember]
        public bool NeedToCheckLike { get; set; }

        public Like(int cardId, string groupId, bool isLiked, bool needToCheckLike)
        {
            CardId = cardId;
            GroupId = groupId;
            IsLiked = isLiked;
            NeedToCheckLike = needToCheckLike;
        }
    }

    /// <summary>Текст и ссылка для публикации в социальной сети</summary>
    public class SocialMessage
    {
        public string Message { get; private set; }
        public string Link { get; private set; }

        public SocialMessage(string message, string link)
        {
            Message = message;
            Link = link;
        }
    }

    /// <summary>Публикация пользователя (отправляется на сервер в sync)</summary>
    [Serializable]
    [DataContract]
    public class SocialPost
    {
        [DataMember]
        public string Network { get; private set; }

        [DataMember]
        public string Text { get; private set; }

        public SocialPost(string network, string text)
        {
            Network = network;
            Text = text;
        }
    }

    /// <summary>Идентификаторы диалогов публикации (SocialNetworksDialogFragment)</summary>
    public static class SocialNetworkDialog
    {
        /// <summary>
        /// One id per network with a publishing dialog, numbered 9 to 12; Google has none.
        /// </summary>
        public const int VkontakteDialog = 9;
        public const int FacebookDialog = 10;
        public const int TwitterDialog = 11;
        public const int OdnoklassnikiDialog = 12;
    }
}
