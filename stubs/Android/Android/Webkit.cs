// Stand-in for Mono.Android's Android.Webkit: a WebView that keeps what it was asked to load (the device prints it) and hands a page's HTML to the app's script interface.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Webkit
{
    /// <summary>
    /// WebView records each load and runs the page-started, progress and page-finished callbacks
    /// before the load call returns. Settings, cookies, URL checks and MIME lookups are kept in
    /// memory with simpler rules than Android uses.
    /// </summary>
    public enum CacheModes { Default = -1, Normal = 0, CacheElseNetwork = 1, NoCache = 2, CacheOnly = 3 }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute { }

    public interface IValueCallback : IJavaObject { void OnReceiveValue(Java.Lang.Object value); }

    public abstract class WebSettings : Java.Lang.Object
    {
        public abstract bool JavaScriptEnabled { get; set; }
        public abstract CacheModes CacheMode { get; set; }
        public abstract bool BuiltInZoomControls { get; set; }
        public abstract bool DisplayZoomControls { get; set; }
        public abstract bool DomStorageEnabled { get; set; }
        public abstract bool LoadWithOverviewMode { get; set; }
        public abstract bool UseWideViewPort { get; set; }
        public abstract bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public abstract string UserAgentString { get; set; }
        public abstract bool AllowFileAccess { get; set; }
        public abstract bool SaveFormData { get; set; }
        public abstract string DefaultTextEncodingName { get; set; }
        public abstract void SetLayoutAlgorithm(LayoutAlgorithm l);
        public abstract void SetAppCacheEnabled(bool flag);
        public abstract void SetRenderPriority(RenderPriority priority);
        public abstract void SetSupportZoom(bool support);
        public sealed class LayoutAlgorithm : Java.Lang.Object
        {
            readonly string name; LayoutAlgorithm(string n) { name = n; }
            public static readonly LayoutAlgorithm Normal = new LayoutAlgorithm("NORMAL"), SingleColumn = new LayoutAlgorithm("SINGLE_COLUMN"),
                NarrowColumns = new LayoutAlgorithm("NARROW_COLUMNS"), TextAutosizing = new LayoutAlgorithm("TEXT_AUTOSIZING");
            public override string ToString() => name;
        }
        public sealed class RenderPriority : Java.Lang.Object
        {
            readonly string name; RenderPriority(string n) { name = n; }
            public static readonly RenderPriority Normal = new RenderPriority("NORMAL"), High = new RenderPriority("HIGH"), Low = new RenderPriority("LOW");
            public override string ToString() => name;
        }
    }
    sealed class PlainWebSettings : WebSettings
    {
        public override bool JavaScriptEnabled { get; set; }
        public override CacheModes CacheMode { get; set; } = CacheModes.Default;
        public override bool BuiltInZoomControls { get; set; }
        public override bool DisplayZoomControls { get; set; } = true;
        public override bool DomStorageEnabled { get; set; }
        public override bool LoadWithOverviewMode { get; set; }
        public override bool UseWideViewPort { get; set; }
        public override bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public override string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 10) LorsaTra";
        public override bool AllowFileAccess { get; set; } = true;
        public override bool SaveFormData { get; set; }
        public override string DefaultTextEncodingName { get; set; } = "UTF-8";
        public LayoutAlgorithm Layout { get; private set; } = LayoutAlgorithm.Normal;
        public override void SetLayoutAlgorithm(LayoutAlgorithm l) => Layout = l;
        public override void SetAppCacheEnabled(bool flag) { }
        public override void SetRenderPriority(RenderPriority priority) { }
        public override void SetSupportZoom(bool support) { }
    }

    public class AbsoluteLayout : ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected AbsoluteLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class WebView : AbsoluteLayout
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        // the device may answer page loads (e.g. fetch a URL); by default the page is "loaded" as asked
        public static Action<WebView, string> Loader = (view, url) => { };
        readonly List<string> history = new List<string>();
        readonly Dictionary<string, Java.Lang.Object> jsInterfaces = new Dictionary<string, Java.Lang.Object>();
        public WebSettings Settings { get; } = new PlainWebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }
        public string Url { get; private set; }
        public string OriginalUrl => history.Count > 0 ? history[0] : null;
        public string Title { get; set; }
        // the page's HTML: loaded as data, or the one the device says the page finished loading with
        public string Data { get; private set; }
        public int Progress { get; private set; }
        public IReadOnlyDictionary<string, Java.Lang.Object> JavascriptInterfaces => jsInterfaces;
        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
        public void SetWebChromeClient(WebChromeClient client) => WebChromeClient = client;
        public void AddJavascriptInterface(Java.Lang.Object obj, string interfaceName) => jsInterfaces[interfaceName] = obj;
        public void RemoveJavascriptInterface(string name) => jsInterfaces.Remove(name);
        public virtual void LoadUrl(string url) => LoadUrl(url, null);
        public virtual void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            if (url != null && url.StartsWith("javascript:")) { RunScript(url); return; }
            Navigate(url, null);
        }
        // the one script the app runs, window.NAME.METHOD(document...outerHTML): the page's HTML goes to that method of the added interface
        void RunScript(string url)
        {
            var m = System.Text.RegularExpressions.Regex.Match(url, @"^javascript:\s*(?:window\.)?(\w+)\.(\w+)\(\s*document\.[\w.]*outerHTML\s*\)");
            if (!m.Success || Data == null || !jsInterfaces.TryGetValue(m.Groups[1].Value, out var target)) return;
            var method = Array.Find(target.GetType().GetMethods(), x => x.Name.Equals(m.Groups[2].Value, StringComparison.OrdinalIgnoreCase)
                && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType == typeof(string));
            method?.Invoke(target, new object[] { Data });
        }
        // the open page finished loading with this HTML (the device calls this): its client hears of it
        public void PageFinished(string html)
        {
            Data = html; Progress = 100;
            WebChromeClient?.OnProgressChanged(this, 100);
            WebViewClient?.OnPageFinished(this, Url);
        }
        /// <summary>
        /// The post body is ignored and the page opens like a plain load, unlike Android, which
        /// sends postData as an HTTP POST.
        /// </summary>
        public void PostUrl(string url, byte[] postData) => Navigate(url, null);
        public void LoadData(string data, string mimeType, string encoding) => Navigate("data:" + mimeType + "," + data, data);
        /// <summary>
        /// mimeType, encoding and historyUrl are ignored; Android uses historyUrl as the history
        /// entry, while this stub records baseUrl, or about:blank when that is null.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl) => Navigate(baseUrl ?? "about:blank", data);
        // a link followed from inside the page (the device calls this): the client may take it over
        public void FollowLink(string url)
        {
            if (WebViewClient != null && WebViewClient.ShouldOverrideUrlLoading(this, url)) return;
            Navigate(url, null);
        }
        /// <summary>
        /// OnPageStarted, the progress change and OnPageFinished all fire before the load call
        /// returns, whereas Android reports them later and asynchronously.
        /// </summary>
        void Navigate(string url, string data)
        {
            Url = url; Data = data; Progress = 0;
            history.Add(url);
            WebViewClient?.OnPageStarted(this, url, null);
            Loader(this, url);
            Progress = 100;
            WebChromeClient?.OnProgressChanged(this, 100);
            WebViewClient?.OnPageFinished(this, url);
        }
        public bool CanGoBack() => history.Count > 1;
        public void GoBack() { if (!CanGoBack()) return; history.RemoveAt(history.Count - 1); var u = history[history.Count - 1]; history.RemoveAt(history.Count - 1); Navigate(u, null); }
        public void Reload() { if (Url != null) { history.RemoveAt(history.Count - 1); Navigate(Url, Data); } }
        public void StopLoading() { }
        public void ClearCache(bool includeDiskFiles) { }
        public void ClearHistory() { var u = Url; history.Clear(); if (u != null) history.Add(u); }
        public void ClearFormData() { }
        /// <summary>
        /// The script is not run and the callback gets the string null, unlike Android, which
        /// evaluates the script and passes back its JSON-encoded result.
        /// </summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback) => resultCallback?.OnReceiveValue(new Java.Lang.String("null"));
        public void OnPause() { }
        public void OnResume() { }
        public void Destroy() { }
        public static void SetWebContentsDebuggingEnabled(bool enabled) { }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }
        protected WebViewClient(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request?.Url?.ToString());
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedSslError(WebView view, SslErrorHandler handler, Android.Net.Http.SslError error) => handler?.Cancel();
        public virtual void OnLoadResource(WebView view, string url) { }
    }
    public enum ClientError { Unknown = -1, HostLookup = -2, Connect = -6, Timeout = -8 }
    public interface IWebResourceRequest : IJavaObject { Android.Net.Uri Url { get; } string Method { get; } bool IsForMainFrame { get; } }
    public abstract class WebResourceError : Java.Lang.Object { public abstract Java.Lang.ICharSequence Description { get; } public abstract ClientError ErrorCode { get; } }
    public class SslErrorHandler : Java.Lang.Object { public void Proceed() { } public void Cancel() { } }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnReceivedTitle(WebView view, string title) { }
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;
    }
    public class JsResult : Java.Lang.Object { public void Confirm() { } public void Cancel() { } }

    public class CookieManager : Java.Lang.Object
    {
        public static CookieManager Instance { get; } = new CookieManager();
        readonly Dictionary<string, string> cookies = new Dictionary<string, string>();
        public void SetAcceptCookie(bool accept) { }
        /// <summary>
        /// Values are keyed by the exact URL string and appended, so setting a=1 and then a=2 for
        /// one URL stores "a=1; a=2"; Android replaces a cookie of the same name and matches by
        /// domain and path.
        /// </summary>
        public void SetCookie(string url, string value) { lock (cookies) cookies[url] = cookies.TryGetValue(url, out var c) ? c + "; " + value : value; }
        public string GetCookie(string url) { lock (cookies) return cookies.TryGetValue(url, out var c) ? c : null; }
        public void RemoveAllCookie() { lock (cookies) cookies.Clear(); }
        /// <summary>
        /// The callback gets true even when nothing was stored; Android reports whether any cookie
        /// was removed.
        /// </summary>
        public void RemoveAllCookies(IValueCallback callback) { RemoveAllCookie(); callback?.OnReceiveValue(Java.Lang.Boolean.True); }
        public void RemoveSessionCookie() { }
        public void Flush() { }
    }
    public class CookieSyncManager : Java.Lang.Object
    {
        public static CookieSyncManager Instance { get; } = new CookieSyncManager();
        public static CookieSyncManager CreateInstance(Context context) => Instance;
        public void Sync() { }
        public void StartSync() { }
        public void StopSync() { }
    }
    public static class URLUtil
    {
        public static bool IsValidUrl(string url) => Uri.TryCreate(url, UriKind.Absolute, out _);
        public static bool IsNetworkUrl(string url) => url != null && (url.StartsWith("http://") || url.StartsWith("https://"));
        public static bool IsHttpsUrl(string url) => url != null && url.StartsWith("https://");
    }
    public class MimeTypeMap : Java.Lang.Object
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();
        public static string GetFileExtensionFromUrl(string url) { var p = url?.Split('?', '#')[0] ?? ""; int i = p.LastIndexOf('.'); return i < 0 ? "" : p.Substring(i + 1); }
        /// <summary>
        /// Only five extensions are known and all others give null, while Android's map covers many
        /// more.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension) => extension switch { "png" => "image/png", "jpg" or "jpeg" => "image/jpeg", "pdf" => "application/pdf", "html" => "text/html", _ => null };
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object { public string Url { get; set; } }
}
