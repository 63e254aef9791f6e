/*
 * Runs a Vkontakte sign-in page in a WebView and checks each finished page's URL for an access
 * token. OnCreateView builds a toolbar with a tinted back arrow and installs the WebView client.
 * OnStart loads the authorize URI only when the WebView has no URL yet. When a token appears, the
 * client dismisses the dialog and passes the token, any email and the back-navigation flag to
 * LpBackend; until then it shows the view and hides the progress bar.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;

using BackendLibrary.LogFolder;
using Utils;
using BackendLibrary;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary.SocialNetworks.Facebook;
using BackendLibrary.SocialNetworks.Vkontakte;
using BackendLibrary.Utils.i18n;
using Android.Support.V4.Content;

namespace Modules.SocialLogin
{
    public class SocialLoginVkDialogFragment : SafeDialogFragment
    {
        WebView _webView;
        MyWebViewClient _webViewClient;

        bool _backNavigationEnabled;

        /// <summary>
        /// Listener for the toolbar's navigation button; it dismisses the dialog it was given.
        /// </summary>
        class WebViewDialognavigationOnClickListener : Java.Lang.Object, Android.Views.View.IOnClickListener
        {
            private Dialog dialog;
            public WebViewDialognavigationOnClickListener(Dialog dialog)
            {
                this.dialog = dialog;
            }

            public void OnClick(Android.Views.View v)
            {
                this.dialog.Dismiss();
            }
        }

        #region Static methods

        public static SocialLoginVkDialogFragment NewInstance(bool backNavigationEnabled)
        {
            SocialLoginVkDialogFragment frag = new SocialLoginVkDialogFragment();
            Bundle args = new Bundle();
            // The flag is stored under the IS_SUCCEEDED key, and OnCreate reads that same key
            // back.
            args.PutBoolean("IS_SUCCEEDED", backNavigationEnabled);

            frag.Arguments = args;
            return frag;
        }

        #endregion

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Frameless, no-title style; it must be set before the dialog is created.
            SetStyle(StyleNoFrame, global::Android.Resource.Style.ThemeBlackNoTitleBar);

            // A missing key reads as false.
            _backNavigationEnabled = Arguments.GetBoolean("IS_SUCCEEDED");
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View _view = inflater.Inflate(Resource.Layout.soc_login_vk_fragment, null);

            var toolbar = _view.FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            var progressBarHolder = _view.FindViewById<ProgressBar>(Resource.Id.web_progress);

            var lp = progressBarHolder.LayoutParameters;

            var arrowDrawable = ContextCompat.GetDrawable(this.Context, Resource.Drawable.back_arrow);
            // Tints the back arrow with the app's color resource using SrcIn, so the icon keeps
            // its shape and takes that color.
            arrowDrawable.SetColorFilter(new global::Android.Graphics.Color(ContextCompat.GetColor(this.Context, Resource.Color.bottom_bar_icon_text)), PorterDuff.Mode.SrcIn);
            toolbar.NavigationIcon = arrowDrawable;
            // The listener keeps the Dialog instance that exists when the view is built.
            toolbar.SetNavigationOnClickListener(new WebViewDialognavigationOnClickListener(Dialog));

            _webView = _view.FindViewById<WebView>(Resource.Id.web_view);

            // JavaScript is turned on for the sign-in page.
            _webView.Settings.JavaScriptEnabled = true;
            _webViewClient = new MyWebViewClient(_view, Dialog, _backNavigationEnabled);
            _webView.SetWebViewClient(_webViewClient);

            // A transparent window background, so only the inflated layout shows.
            Dialog.Window.SetBackgroundDrawable(new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent));

            return _view;
        }

        public override void OnStart()
        {
            base.OnStart();
            // A non-empty URL means a page was already loaded, for example when OnStart runs again
            // after the dialog returns to the foreground, so sign-in is not restarted.
            if (!String.IsNullOrEmpty(_webView.Url))
            {
                return;
            }

            _webView.LoadUrl(VkontakteAuth.AuthorizeUri());
        }

        private class MyWebViewClient : WebViewClient
        {
            readonly View _view;
            readonly Dialog _dialog;
            readonly bool _backNavigationEnabled;

            public MyWebViewClient(View view, Dialog dialog, bool backNavigationEnabled)
                : base()
            {
                this._view = view;
                this._dialog = dialog;
                this._backNavigationEnabled = backNavigationEnabled;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Flushes cookies to storage before the page URL is checked.
                global::Android.Webkit.CookieSyncManager.Instance.Sync();
                // Every finished page, redirects included, is checked for a token.
                Auth_navigatedVk(view.Url);
            }

            void Auth_navigatedVk(string url)
            {
                string email = "";
                string accessToken = GetAccessToken(url, out email);
                // A null or empty token means sign-in is still in progress, so the dialog stays
                // open.
                if (!string.IsNullOrWhiteSpace(accessToken))
                {
                    _dialog.Dismiss();
                    LpBackend.Instance.LoadPersonalDataFromSocialNetwork(SocialNetworkType.Vkontakte, accessToken, _backNavigationEnabled, email);
                    return;
                }

                //We are loading url in our webview only in one if statement from here
                //If access token is empty we are loading our web view now
                //So here is the place when we should change visibility of our loader
                _view.Visibility = ViewStates.Visible;
                _view.FindViewById<ProgressBar>(Resource.Id.web_progress).Visibility = ViewStates.Gone;

            }

            private string GetAccessToken(string uri, out string email)
            {
                email = "";
                try
                {
                    // A URL without access_token returns null at once, without any splitting.
                    if (String.IsNullOrEmpty(uri) || !uri.Contains("access_token"))
                    {
                        return null;
                    }

                    char[] delimiters = { '#', '&' };
                    // Splitting on '#' and '&' separates the parameters, e.g.
                    // "page#access_token=abc&expires_in=86400&email=user" gives "page",
                    // "access_token=abc", "expires_in=86400" and "email=user".
                    string[] vars = uri.Split(delimiters);
                    string accessToken = null;

                    foreach (string variable in vars)
                    {
                        if (variable.StartsWith("access_token"))
                        {
                            // The value is the text after the first '=' and before any second one;
                            // a later match overwrites an earlier one.
                            accessToken = variable.Split('=')[1];
                        }
                        if (variable.StartsWith("expires_in"))
                        {
                            string expiresIn = variable.Split('=')[1];
                        }
                        if (variable.StartsWith("email"))
                        {
                            email = variable.Split('=')[1];
                        }
                    }

                    return accessToken;
                }
                catch (Exception ex)
                {
                    // Any exception while parsing, such as a parameter with no '=', is logged as a
                    // warning and handled below.
                    LpLogger.LOG_W("Cant get access token for facebook", ex);
                }

                // An empty string after a failure; the caller treats it the same as no token.
                return "";
            }
        }
    }
}
