/*
 * Hosts a JavaScript-enabled WebView for a payment page, loaded from the PAGE_URL extra or, when
 * that is blank, from the PAGE_CONTENT HTML. After each page finishes loading, MyWebViewClient
 * stores its URL in _currentUrl and evaluates a script that returns the page's markup.
 * HtmlOutInterface decodes that result and, on a background task, passes the URL and markup to the
 * payment module, finishing the activity when the module answers true. Caching is turned off so
 * every page is fetched fresh.
 */
using Android.App;
using Android.Content.PM;
using Android.Support.V7.Widget;
using Android.Webkit;
using Android.Widget;
using BackendLibrary;
using Frontend.Activities;
using Utils;

namespace Modules.PaymentProcessing
{
    [Activity(Theme = "@style/WebViewTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait)]
    public class PaymentProcessingWebActivity : BaseActivity
    {
        #region Fields

        private string _url;
        /// <summary>
        /// Written by MyWebViewClient when a page finishes and read later by HtmlOutInterface on a
        /// background task.
        /// </summary>
        private string _currentUrl;
        private string _html;
        private WebView _webView;
        private MyWebViewClient _webViewClient;
        private ProgressBar _progressBar;

        #endregion

        public override ApplicationScreenType ScreenType { get { return ApplicationScreenType.Default; } }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PaymentProcessingWebLayout);

            Android.Support.V7.Widget.Toolbar toolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.ToolBar);           
            SetSupportActionBar(toolbar);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = TorriDor.PaymentModule.Instance.EditSumScreenHeader;

            ShowPointsAction = false;
            _html = Intent.GetStringExtra("PAGE_CONTENT");
            _url = Intent.GetStringExtra("PAGE_URL");

            _webView = FindViewById<WebView>(Resource.Id.AmountInputWebView);
            _progressBar = FindViewById<ProgressBar>(Resource.Id.PageProgressBar);
            _progressBar.Visibility = Android.Views.ViewStates.Gone;

            _webView.Settings.JavaScriptEnabled = true;

            _webViewClient = new MyWebViewClient(this);
            _webView.SetWebViewClient(_webViewClient);

            _webView.Settings.SetAppCacheEnabled(false);
            _webView.Settings.CacheMode = CacheModes.NoCache;
            _webView.ClearCache(true);


            // Inline HTML is loaded with an empty base URL, and only the URL branch shows the
            // progress bar, which OnPageFinished hides again.
            if (string.IsNullOrWhiteSpace(_url))
            {
                _webView.LoadDataWithBaseURL("", _html, "text/html", "UTF-8", "");
            }
            else
            {
                _webView.LoadUrl(_url);
                _progressBar.Visibility = Android.Views.ViewStates.Visible;
            }
        }
        
        private class HtmlOutInterface : Java.Lang.Object, IValueCallback
        {
            private readonly PaymentProcessingWebActivity _activity;

            public HtmlOutInterface(PaymentProcessingWebActivity activity, WebView webView)
            {
                _activity = activity;
            }

            /// <summary>
            /// EvaluateJavascript delivers the script result JSON-encoded, so the string is
            /// unwrapped with a JSONTokener; empty, unparsable or null results are dropped before
            /// reaching the module.
            /// </summary>
            public void OnReceiveValue(Java.Lang.Object value)
            {
                var json = value?.ToString();
                if (string.IsNullOrEmpty(json))
                {
                    return;
                }

                string html;
                try
                {
                    html = new Org.Json.JSONTokener(json).NextValue()?.ToString();
                }
                catch (Org.Json.JSONException)
                {
                    return;
                }

                if (html == null)
                {
                    return;
                }

                // The module call in ShowHtml blocks on a Task result, so it runs on a background
                // task rather than on the thread that delivered this callback.
                System.Threading.Tasks.Task.Run(() => ShowHtml(html));
            }

            [Java.Interop.Export]
            [JavascriptInterface]
            public void ShowHtml(string html)
            {
                var currentHtml = html;

                // The URL is read from the activity at the moment this runs, and the module's
                // answer decides whether the screen closes.
                var result = TorriDor.PaymentModule.Instance.OnNavigationEventOnPaymentProcessingWebPage(_activity._currentUrl, currentHtml).Result;

                if (result)
                {
                    _activity.Finish();                    
                }
            }
        }


        private class MyWebViewClient : WebViewClient
        {
            private readonly PaymentProcessingWebActivity _activity;

            public MyWebViewClient(PaymentProcessingWebActivity activity)
            {
                _activity = activity;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                _activity._currentUrl = url;
                // The script wraps the html element's inner markup in html tags, giving the page
                // markup as one string.
                view.EvaluateJavascript("'<html>'+document.getElementsByTagName('html')[0].innerHTML+'</html>'", new HtmlOutInterface(_activity, view));
                _activity._progressBar.Visibility = Android.Views.ViewStates.Gone;
            }
        }
    }
}
