// Stand-in for the Xamarin.Facebook Android SDK binding: not rebuilt. Sign-in and sharing report "canceled" to the app's callbacks, the share dialog says it cannot show, the like button does nothing.
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Util;

namespace Xamarin.Facebook
{
    public static class FacebookSdk
    {
        public static bool IsInitialized { get; private set; }
        public static void SdkInitialize(Context context) => IsInitialized = true;
    }

    public class FacebookException : Java.Lang.RuntimeException
    {
        public FacebookException() { }
        public FacebookException(string message) : base(message) { }
    }

    public interface IFacebookCallback : IJavaObject
    {
        void OnCancel();
        void OnError(FacebookException error);
        void OnSuccess(Java.Lang.Object result);
    }

    public interface ICallbackManager : IJavaObject
    {
        bool OnActivityResult(int requestCode, int resultCode, Intent data);
    }

    public static class CallbackManagerFactory
    {
        public static ICallbackManager Create() => new CallbackManager();
        // no Facebook activity is ever started, so no result is Facebook's
        sealed class CallbackManager : Java.Lang.Object, ICallbackManager
        {
            public bool OnActivityResult(int requestCode, int resultCode, Intent data) => false;
        }
    }

    public sealed class AccessToken : Java.Lang.Object
    {
        public AccessToken(string token) { Token = token; }
        public string Token { get; }
    }
}

namespace Xamarin.Facebook.Login
{
    public sealed class LoginResult : Java.Lang.Object
    {
        public LoginResult(AccessToken accessToken) { AccessToken = accessToken; }
        public AccessToken AccessToken { get; }
    }

    public class LoginManager : Java.Lang.Object
    {
        public static LoginManager Instance { get; } = new LoginManager();
        // the result of a login goes to the callback registered last
        IFacebookCallback callback;
        /// <summary>
        /// The callback manager is ignored and the callback is kept here to be called directly,
        /// while the SDK routes login results through the callback manager's OnActivityResult.
        /// </summary>
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => this.callback = callback;
        // there is no Facebook app or web login on the device: the login is canceled
        public void LogInWithReadPermissions(Activity activity, ICollection<string> permissions) => callback?.OnCancel();
        public void LogOut() { }
    }
}

namespace Xamarin.Facebook.Share.Model
{
    public class ShareLinkContent : Java.Lang.Object
    {
        public string ContentTitle { get; private set; }
        public string ContentDescription { get; private set; }
        public Android.Net.Uri ContentUrl { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly ShareLinkContent content = new ShareLinkContent();
            public Builder SetContentTitle(string title) { content.ContentTitle = title; return this; }
            public Builder SetContentDescription(string description) { content.ContentDescription = description; return this; }
            public Builder SetContentUrl(Android.Net.Uri url) { content.ContentUrl = url; return this; }
            public ShareLinkContent Build() => content;
        }
    }
}

namespace Xamarin.Facebook.Share.Widget
{
    public class ShareDialog : Java.Lang.Object
    {
        IFacebookCallback callback;
        public ShareDialog(Activity activity) { }
        public static bool CanShow(Java.Lang.Class contentType) => false;
        public void RegisterCallback(ICallbackManager callbackManager, IFacebookCallback callback) => this.callback = callback;
        // nothing to share with: the share is canceled
        public void Show(Java.Lang.Object content) => callback?.OnCancel();
    }

    public class LikeView : Android.Widget.FrameLayout
    {
        public LikeView(Context context) : base(context) { }
        public LikeView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected LikeView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string ObjectId { get; private set; }
        /// <summary>
        /// Only the id is kept. The type and the style, position and color setters below change
        /// nothing, while the real LikeView shows a like button for the object.
        /// </summary>
        public void SetObjectIdAndType(string objectId, ObjectType objectType) => ObjectId = objectId;
        public void SetLikeViewStyle(Style likeViewStyle) { }
        public void SetAuxiliaryViewPosition(AuxiliaryViewPosition position) { }
        public void SetForegroundColor(int foregroundColor) { }

        public enum ObjectType { Unknown = 0, OpenGraph = 1, Page = 2 }
        public enum Style { Standard = 0, Button = 1, BoxCount = 2 }
        public enum AuxiliaryViewPosition { Bottom = 0, Inline = 1, Top = 2 }
    }
}
