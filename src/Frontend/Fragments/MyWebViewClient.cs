/*
 * Each url is checked twice, when it is about to load and when its page finishes, and
 * _tokenReceived lets only the first accepted token redirect count. An accepted token is either
 * used to post and close the dialog, or stored before the like or follow page in _url is loaded.
 * AddJavaScriptInterfaces supplies the activity that closing uses and enables the JavaScript that
 * the html step needs.
 */
using System;
using Android.App;
using Android.Views;
using Android.Webkit;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.SocialNetworks;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Odnoklassniki;
using BackendLibrary.SocialNetworks.Vkontakte;
using TorriDor.Modules.SocialNetworks.Instagram;

namespace Frontend.Fragments
{
    /// <summary>
    /// Web client of WebViewDialogFragment: takes the access token from the social network's login redirect,
    /// then posts the wall text or opens the page to like/follow; hands the page html to the "HTMLOUT" interfaces
    /// </summary>
    public class MyWebViewClient : WebViewClient
    {
        /// <summary>
        /// Runs inside the page through LoadUrl. It needs JavaScript enabled and an object
        /// registered as HTMLOUT on the web view.
        /// </summary>
        private const string PrintHtmlScript = "javascript:window.HTMLOUT.println(document.documentElement.outerHTML);";

        private readonly WebViewDialogFragment.ActionType _actionType;
        private readonly string _message;
        private readonly string _url;
        private readonly View _view;
        private readonly Dialog _dialog;
        private readonly int _cardId;
        private Activity _activity;
        /// <summary>
        /// Set as soon as a redirect is accepted; from then on, HandleRedirect returns false at
        /// once, so later pages load normally and no token is handled twice.
        /// </summary>
        private bool _tokenReceived;

        /// <summary>
        /// Each flag is set when a token arrives for its like or follow action, just before the
        /// target page loads.
        /// </summary>
        public bool FlagCheckFacebookLike { get; private set; }
        public bool FlagCheckVkontakteLike { get; private set; }
        public bool FlagCheckInstagram { get; private set; }

        public MyWebViewClient(WebViewDialogFragment.ActionType actionType, string message, string url, View view, Dialog dialog, int cardId)
        {
            _actionType = actionType;
            _message = message;
            _url = url;
            _view = view;
            _dialog = dialog;
            _cardId = cardId;
        }

        public void AddJavaScriptInterfaces(Activity activity, WebView webView)
        {
            _activity = activity;
            webView.Settings.JavaScriptEnabled = true;
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            // Returning true stops the web view from loading the redirect url; false lets it load.
            return HandleRedirect(view, url);
        }

        public override void OnPageFinished(WebView view, string url)
        {
            base.OnPageFinished(view, url);
            // The same check runs here, so a redirect that was not caught before loading is still
            // handled; a handled redirect skips the html step.
            if (HandleRedirect(view, url))
                return;
            // the page html goes to the interface the fragment added as HTMLOUT (review check, trigger card, twitter)
            if (_actionType == WebViewDialogFragment.ActionType.TripAdvPost ||
                _actionType == WebViewDialogFragment.ActionType.TwPost ||
                _actionType == WebViewDialogFragment.ActionType.ShowUrl)
            {
                view.LoadUrl(PrintHtmlScript);
            }
        }

        public void OnRecievedAccessTokenLikeFb(WebView view)
        {
            FlagCheckFacebookLike = true;
            view.LoadUrl(_url);
        }

        public void OnRecievedAccessTokenLikeVk(WebView view)
        {
            FlagCheckVkontakteLike = true;
            view.LoadUrl(_url);
        }

        public void OnRecievedAccessTokenInstagram(WebView view)
        {
            FlagCheckInstagram = true;
            view.LoadUrl(_url);
        }

        /// <summary>True when the url is the login redirect with the token (it is not loaded then)</summary>
        private bool HandleRedirect(WebView view, string url)
        {
            // An empty url, and any url after the first accepted token, loads as usual.
            if (_tokenReceived || string.IsNullOrEmpty(url))
                return false;
            var token = GetFragmentParameter(url, "access_token");
            if (token == null)
                return false;

            switch (_actionType)
            {
                case WebViewDialogFragment.ActionType.VkPost:
                case WebViewDialogFragment.ActionType.VkLike:
                    // The token counts only when the url starts with that network's redirect uri,
                    // so an access_token parameter on any other page is ignored.
                    if (!url.StartsWith(VkontakteAuth.RedirectUri))
                        return false;
                    // Only VK passes user_id, which becomes the account id; the other networks
                    // pass null and keep the id they already have.
                    var vkAccount = SaveToken(SocialAccount.SocialNetworkType.Vkontakte, token, GetFragmentParameter(url, "user_id"));
                    if (_actionType == WebViewDialogFragment.ActionType.VkLike)
                        OnRecievedAccessTokenLikeVk(view);
                    else
                        PostAndClose(() => VkontaktePost.PostMessage(vkAccount, new SocialMessage(_message, _url)));
                    return true;
                case WebViewDialogFragment.ActionType.FbPost:
                case WebViewDialogFragment.ActionType.FbLike:
                    if (!url.StartsWith(FacebookAuth.RedirectUri))
                        return false;
                    var fbAccount = SaveToken(SocialAccount.SocialNetworkType.Facebook, token, null);
                    if (_actionType == WebViewDialogFragment.ActionType.FbLike)
                        OnRecievedAccessTokenLikeFb(view);
                    else
                        PostAndClose(() => FacebookPost.PostMessage(fbAccount, new SocialMessage(_message, _url)));
                    return true;
                case WebViewDialogFragment.ActionType.OkPost:
                    if (!url.StartsWith(OdnoklassnikiAuth.RedirectUri))
                        return false;
                    var okAccount = SaveToken(SocialAccount.SocialNetworkType.Odnoklassniki, token, null);
                    PostAndClose(() => OdnoklassnikiPost.PostMessage(okAccount, new SocialMessage(_message, _url)));
                    return true;
                // Instagram skips SaveToken: the token goes straight into the engine model.
                case WebViewDialogFragment.ActionType.FollowInstagram:
                    if (!url.StartsWith(InstagramUtils.RedirectUri))
                        return false;
                    _tokenReceived = true;
                    Engine.Instance.Model.InstagramAccessToken = token;
                    OnRecievedAccessTokenInstagram(view);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Marks the token as taken, then finds the backend account for the network, adding one and
        /// reading it again when there is none. User info is downloaded on a background task, so
        /// the account is returned before that download finishes.
        /// </summary>
        private SocialAccount SaveToken(SocialAccount.SocialNetworkType type, string token, string userId)
        {
            _tokenReceived = true;
            LpLogger.LOG_I("Access token received from " + type + " for card " + _cardId);
            var account = GetAccount(type);
            if (account == null)
            {
                BackendLibrary.Backend.ModelFolder.SocialMethods.AddAccount(new SocialAccount(type));
                account = GetAccount(type);
            }
            account.AccessToken = token;
            if (!string.IsNullOrEmpty(userId))
                account.Id = userId;
            System.Threading.Tasks.Task.Run(() => SocialAccount.DownloadUserInfo(account));
            return account;
        }

        private static SocialAccount GetAccount(SocialAccount.SocialNetworkType type)
        {
            // Any type other than VK and Facebook maps to the Odnoklassniki account.
            switch (type)
            {
                case SocialAccount.SocialNetworkType.Vkontakte:
                    return LpBackend.Instance.VkontakteAccount;
                case SocialAccount.SocialNetworkType.Facebook:
                    return LpBackend.Instance.FacebookAccount;
                default:
                    return LpBackend.Instance.OdnoklassnikiAccount;
            }
        }

        private void PostAndClose(Action post)
        {
            post();
            Action close = () => _dialog?.Dismiss();
            // The dismiss is sent to the UI thread through the activity when one is known, and
            // otherwise queued on the view; with neither, the dialog stays open.
            if (_activity != null)
                _activity.RunOnUiThread(close);
            else
                _view?.Post(close);
        }

        /// <summary>Parameter of the url part after '#' (implicit OAuth flow), or of the query</summary>
        private static string GetFragmentParameter(string url, string name)
        {
            // '#' is tried before '?', so a url that has both is read only after the '#'.
            var start = url.IndexOf('#');
            if (start < 0)
                start = url.IndexOf('?');
            if (start < 0)
                return null;
            // Example: for access_token, "cb#access_token=a%20b&user_id=7" splits into
            // "access_token=a%20b" and "user_id=7" and returns "a b". Each pair is split at its
            // first '=' only, so an '=' inside the value is kept.
            foreach (var pair in url.Substring(start + 1).Split('&'))
            {
                var parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && parts[0] == name)
                    return Uri.UnescapeDataString(parts[1]);
            }
            return null;
        }
    }
}
