/*
 * Helps share content through a social network's own Android app. Each instance is bound to a
 * network type, which GetPackageName maps to that app's package id. IsNativeApplicationExist looks
 * for the app among text share targets; when it is missing, CallbackToOkButton can open its market
 * page. PostMessageWithNativeApp shares a message and link and records the post with the backend.
 * The last two methods copy account names already on the device into the backend's Twitter and
 * Vkontakte accounts.
 */
using System;
using System.Linq;
using Android.Accounts;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using Java.Interop;
using Xamarin.Facebook.Share.Model;
using Xamarin.Facebook.Share.Widget;

namespace Frontend.Helpers
{
    public class SocialHelper
    {
        public enum Type
        {
            VkontaktePost,
            FacebookPost,
            TwitterPost,
            VkontakteLike,
            FacebookLike,
            OdnoklassnikiPost,
        }

        /// <summary>
        /// Public and read by every method at call time, so changing it retargets the helper.
        /// </summary>
        public SocialAccount.SocialNetworkType SocialType;

        private readonly string VkontakteAppLink = "com.vkontakte.android";
        private readonly string FacebookAppLink = "com.facebook.katana";
        private readonly string TwitterAppLink = "com.twitter.android";
        private readonly string OdnoklassnikiAppLink = "ru.ok.android";


        public SocialHelper(SocialAccount.SocialNetworkType type)
        {
            SocialType = type;
        }

        /// <summary>
        /// Returns null for network types without a package here, such as Google.
        /// </summary>
        private string GetPackageName()
        {
            switch (SocialType)
            {
                case SocialAccount.SocialNetworkType.Vkontakte:
                    return VkontakteAppLink;
                case SocialAccount.SocialNetworkType.Facebook:
                    return FacebookAppLink;
                case SocialAccount.SocialNetworkType.Twitter:
                    return TwitterAppLink;
                case SocialAccount.SocialNetworkType.Odnoklassniki:
                    return OdnoklassnikiAppLink;
            }
            return null;
        }

        public bool IsNativeApplicationExist()
        {
            LpLogger.LOG_I("Trying to detect native social app: " + GetPackageName());

            // Lists activities that accept ACTION_SEND with text/plain, so an app that cannot take
            // shared text counts as missing.
            var shareIntent = new Intent(Intent.ActionSend);
            shareIntent.SetType("text/plain");

            var resInfos = Application.Context.PackageManager.QueryIntentActivities(shareIntent,
                PackageInfoFlags.MatchDefaultOnly);
            if (resInfos == null || resInfos.Count == 0)
            {
                return false;
            }
            var type = GetPackageName();
            if(string.IsNullOrEmpty(type))
                return false;
            // The match is a substring test on the lower-cased package name, so any package whose
            // name contains the id also matches.
            if (resInfos.Any(info => info.ActivityInfo.PackageName.ToLower().Contains(type)))
            {
                LpLogger.LOG_I("Detecting native social app: " + GetPackageName());
                return true;
            }
            LpLogger.LOG_I("No native social app found: " + GetPackageName());
            return false;
        }

        public Action CallbackToOkButton()
        {
            Intent marketIntent = null;

            switch (SocialType)
            {
                case SocialAccount.SocialNetworkType.Vkontakte:
                    marketIntent = new Intent(Intent.ActionView,
                        Android.Net.Uri.Parse("market://details?id=" + VkontakteAppLink));
                    break;
                case SocialAccount.SocialNetworkType.Facebook:
                    marketIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + FacebookAppLink));
                    break;
                case SocialAccount.SocialNetworkType.Twitter:
                    marketIntent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("market://details?id=" + TwitterAppLink));
                    break;
                case SocialAccount.SocialNetworkType.Odnoklassniki:
                    marketIntent = new Intent(Intent.ActionView,
                        Android.Net.Uri.Parse("market://details?id=" + OdnoklassnikiAppLink));
                    break;
            }

            // The intent is built now but started only when the returned action runs, using the
            // screen controller's context at that moment. For network types outside the switch it
            // stays null.
            return () => { LpApplication.ScreenController.Context.StartActivity(marketIntent); };
        }

        /// <summary>Recommends the native app: OK opens its market page, "no" runs the given action</summary>
        public void CallbackToOkButton(Action withoutNativeApp)
        {
            TorriDor.MessagesConstructor.CreateAskAboutNativeAppAndroidMessage(SocialType, CallbackToOkButton(), withoutNativeApp);
        }

        public void PostMessageWithNativeApp(SocialMessage message)
        {
            LpLogger.LOG_I("Will perform post to social network with native social app: " + GetPackageName());
            if (SocialType == SocialAccount.SocialNetworkType.Facebook)
            {
                // Facebook shares through the SDK's ShareDialog with link content instead of a
                // share intent.
                var dialog = new ShareDialog((LpApplication.ScreenController.Context as Activity));

                var link = new ShareLinkContent.Builder().SetContentTitle("")
                    .SetContentDescription(message.Message)
                    .SetContentUrl(Android.Net.Uri.Parse(message.Link))
                    .JavaCast<ShareLinkContent.Builder>();
                
                dialog.Show(link.Build());

                // The post is recorded as soon as the share UI is shown; nothing here learns
                // whether the user finished posting.
                BackendLibrary.LpBackend.Instance.AddSocialPost(new SocialPost("fb", message.Message));
            }
            else
            {
                var shareIntent = new Intent(Intent.ActionSend);
                shareIntent.SetType("text/plain") ;

                var packageName = GetPackageName();
                // With no package for the type, nothing is shared or recorded.
                if (!string.IsNullOrEmpty(packageName))
                {
                    shareIntent.SetPackage(packageName);
                    // Message and link are joined with one space into the standard EXTRA_TEXT
                    // extra.
                    shareIntent.PutExtra("android.intent.extra.TEXT", message.Message + " " + message.Link);
                    LpApplication.ScreenController.Context.StartActivity(shareIntent);


                    // Each network is recorded under a short label (vk, fb, tw or odk); Google
                    // records nothing.
                    switch (SocialType)
                    {
                        case SocialAccount.SocialNetworkType.Google:
                            break;
                        case SocialAccount.SocialNetworkType.Vkontakte:
                            BackendLibrary.LpBackend.Instance.AddSocialPost(new SocialPost("vk", message.Message));
                            break;
                        case SocialAccount.SocialNetworkType.Facebook:
                            BackendLibrary.LpBackend.Instance.AddSocialPost(new SocialPost("fb", message.Message));
                            break;
                        case SocialAccount.SocialNetworkType.Twitter:
                            BackendLibrary.LpBackend.Instance.AddSocialPost(new SocialPost("tw", message.Message));
                            break;
                        case SocialAccount.SocialNetworkType.Odnoklassniki:
                            BackendLibrary.LpBackend.Instance.AddSocialPost(new SocialPost("odk", message.Message));
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        public void GetTwitterDataFromAccount()
        {
            // Reads accounts the Twitter app registered with the AccountManager. The first
            // account's name becomes the Twitter id, and nothing changes when there are none.
            var accounts = AccountManager.Get(Application.Context).GetAccountsByType("com.twitter.android.auth.login");

            if (accounts != null && accounts.Length > 0)
            {
                LpBackend.Instance.ApplyTwitterId(accounts[0].Name);
            }

        }


        public void GetVkontakteDataFromAccount()
        {
            // Creates an empty Vkontakte account first so the name fields below have a target.
            if (LpBackend.Instance.VkontakteAccount == null)
            {
                BackendLibrary.Backend.ModelFolder.SocialMethods.AddAccount(new SocialAccount(SocialAccount.SocialNetworkType.Vkontakte));
            }

            // An account that already has a non-empty id is left as it is.
            if (LpBackend.Instance.VkontakteAccount != null && !string.IsNullOrEmpty(LpBackend.Instance.VkontakteAccount.Id))
                return;

            var accounts = AccountManager.Get(Application.Context).GetAccountsByType(VkontakteAppLink);

            if(accounts != null && accounts.Length > 0)
            {
                var name = accounts[0].Name.Split(' ');
                // Only a name of exactly two space-separated words fills first and last name, as
                // in "First Last". One word or three words leave both fields unchanged.
                if (name.Length == 2)
                {
                    LpBackend.Instance.VkontakteAccount.FirstName = name[0];
                    LpBackend.Instance.VkontakteAccount.LastName = name[1];
                }
            }

            

        }


    }
}
