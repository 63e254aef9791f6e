/*
 * Shows a sign-in screen with Google, Facebook, VK and email buttons, showing only those whose
 * auth types LpBackend reports, and hands each obtained token to
 * LpBackend.LoadPersonalDataFromSocialNetwork together with the exit flag taken from the intent.
 * For Google, OnResume builds the client once the Accounts permission is granted, the button calls
 * Connect, and OnConnected fetches an OAuth token off the UI thread; a failed connection with a
 * resolution starts it under GoogleSignIn, and an OK result reconnects. For Facebook, each click
 * creates a fresh callback manager, and OnActivityResult forwards every non-Google result to it.
 * OnStop disconnects the Google client.
 */
using Android.App;
using System;
using Android.Widget;
using BackendLibrary.Utils.i18n;
using TorriDor.Utils;
using Android.OS;
using Android.Runtime;
using Android.Views;
using BackendLibrary.LogFolder;
using static BackendLibrary.SocialNetworks.SocialAccount;
using BackendLibrary;
using Frontend.Activities;
using Frontend.Utils;
using Frontend.Utils.Androidextensions;
using Xamarin.Facebook;
using Xamarin.Facebook.Login;
using Android.Content;
using Android.Gms.Plus;
using Android.Gms.Common.Apis;
using System.Threading.Tasks;
using Android.Gms.Common;
using Android.Gms.Auth;
using Android.Graphics;
using Android.Support.V4.Content;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.PartnerInfo;


namespace Modules.SocialLogin
{
    [Activity(
        Theme = "@style/SyveTorTheme",
        LaunchMode = Android.Content.PM.LaunchMode.SingleTop,
        WindowSoftInputMode = SoftInput.StateHidden | SoftInput.AdjustPan,
        ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SocialLoginActivity : BaseActivity, GoogleApiClient.IConnectionCallbacks, GoogleApiClient.IOnConnectionFailedListener
    {
        /// <summary>
        /// Intent extra key read in OnCreate; a missing extra counts as true, and the value becomes
        /// _backButtonEnabled.
        /// </summary>
        public const string ExitAppOnClosingActivity = "EXIT_APP_ON_CLOSING_ACTIVITY";
        /// <summary>
        /// Request code passed to StartResolutionForResult; OnActivityResult uses it to tell Google
        /// resolution results apart from Facebook results.
        /// </summary>
        const int GoogleSignIn = 9001;

        /// <summary>
        /// Built lazily in OnResume only after the permission check passes, so it stays null until
        /// then and the null-conditional calls on it do nothing.
        /// </summary>
        GoogleApiClient _googleApiClient;
        /// <summary>
        /// Replaced on every Facebook click and null before the first one, which OnActivityResult
        /// checks before forwarding.
        /// </summary>
        ICallbackManager _callbackManager;
        /// <summary>
        /// False hides the action bar; the value is also passed to the backend with every social
        /// login and to the VK dialog.
        /// </summary>
        bool _backButtonEnabled;

        public override BackendLibrary.ApplicationScreenType ScreenType
        {
            get
            {
                return ApplicationScreenType.SocialLoginScreen;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SocialLoginActivity);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);

            ShowPointsAction = false;

            _backButtonEnabled = Intent.GetBooleanExtra(ExitAppOnClosingActivity, true);

            if (!_backButtonEnabled)
            {
                SupportActionBar.Hide();
            }

            View googlePlus = FindViewById(Resource.Id.YourGoogleSignIn);
            // Each social button first checks connectivity and stops if the check fails; this one
            // only starts the connection, and the outcome arrives in OnConnected or
            // OnConnectionFailed.
            googlePlus.Click += (sender, args) =>
            {
                if (!LpBackend.Instance.CheckConnectionAndShowMessageIfNeeded())
                {
                    return;
                }

                _googleApiClient?.Connect();
            };

            View facebook = FindViewById(Resource.Id.YourFacebookSignIn);

            facebook.Click += (sender, args) =>
            {
                if (!LpBackend.Instance.CheckConnectionAndShowMessageIfNeeded())
                {
                    return;
                }

                // A new manager per click means OnActivityResult forwards results to the manager
                // of the latest attempt only.
                _callbackManager = CallbackManagerFactory.Create();

                LoginManager manager = LoginManager.Instance;
                var callback = new FacebookCallback<LoginResult>
                {
                    HandleSuccess = delegate (LoginResult loginResult)
                    {
                        // On success only the access token string goes to the backend, together
                        // with the exit flag.
                        LpBackend.Instance.LoadPersonalDataFromSocialNetwork(SocialNetworkType.Facebook, loginResult.AccessToken.Token, _backButtonEnabled);
                    },
                    HandleCancel = delegate () 
                    {
                        LpLogger.LOG_W("Facebook cancel");
                    },
                    HandleError = delegate (FacebookException loginError)
                    {
                        LpLogger.LOG_W("Facebook error " + loginError.Message);
                    }
                };
                manager.RegisterCallback(_callbackManager, callback);

                // The Facebook login UI reports back through OnActivityResult, which hands the
                // result to _callbackManager and so to the callback above.
                manager.LogInWithReadPermissions(this, new System.Collections.Generic.List<string>() { "user_birthday", "email" });
            };

            View vk = FindViewById(Resource.Id.YourVkSignIn);
            vk.Click += (sender, args) =>
            {
                if (!LpBackend.Instance.CheckConnectionAndShowMessageIfNeeded())
                {
                    return;
                }
       
                SocialLoginVkDialogFragment.NewInstance(_backButtonEnabled).ShowFragment();
            };

            View email = FindViewById(Resource.Id.YourEmailSignIn);
            // Unlike the social buttons, email login runs without a connectivity check.
            email.Click += (sender, args) =>
            {
                LpBackend.Instance.OnClickedToLoginWithEmail();
            };

            FindViewById<TextView>(Resource.Id.Header).Text = I18N.SOCIAL_LOGIN_HEADER;

            FindViewById<TextView>(Resource.Id.YourImageFacebook).SetIconFontSymbol("0");
            FindViewById<TextView>(Resource.Id.YourImageGoogle).SetIconFontSymbol("U");
            FindViewById<TextView>(Resource.Id.YourImageVk).SetIconFontSymbol("T");
            FindViewById<TextView>(Resource.Id.YourImageEmail).SetIconFontSymbol("9");

            FindViewById<TextView>(Resource.Id.TextGoogle).Text = I18N.SOCIAL_LOGIN_WITH_GOOGLE.ToUpper();
            FindViewById<TextView>(Resource.Id.TextFacebook).Text = I18N.SOCIAL_LOGIN_WITH_FACEBOOK.ToUpper();
            FindViewById<TextView>(Resource.Id.TextVk).Text = I18N.SOCIAL_LOGIN_WITH_VK.ToUpper();
            FindViewById<TextView>(Resource.Id.TextEmail).Text = I18N.SOCIAL_LOGIN_WITH_EMAIL.ToUpper();

            // All four buttons are hidden first and the loop re-shows only the listed types; an
            // empty list leaves none visible, and repeated or unmatched types change nothing.
            facebook.Visibility = ViewStates.Gone;
            email.Visibility = ViewStates.Gone;
            vk.Visibility = ViewStates.Gone;
            googlePlus.Visibility = ViewStates.Gone;

            foreach (AuthType type in LpBackend.Instance.GetAuthTypes())
            {
                switch (type)
                {
                    case AuthType.Facebook:
                        facebook.Visibility = ViewStates.Visible;
                        break;
                    case AuthType.Vk:
                        vk.Visibility = ViewStates.Visible;
                        break;
                    case AuthType.Google:
                        googlePlus.Visibility = ViewStates.Visible;
                        break;
                    case AuthType.Email:
                        email.Visibility = ViewStates.Visible;
                        break;
                }
            }

            TextView eulaText = FindViewById<TextView>(Resource.Id.TextEULA);
            // The EULA text is shown only when the backend asks for it on first launch; otherwise
            // the view is removed from the layout.
            if (LpBackend.Instance.NeedToShowEulaText(WhenShow.FirstLaunch))
            {
                eulaText.Visibility = ViewStates.Visible;
                LoadHtmlToTextView(LpBackend.Instance.EulaText, eulaText);
            }
            else
            {
                eulaText.Visibility = ViewStates.Gone;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Runs on every resume: with the Accounts permission it initializes the Facebook SDK
            // if needed and builds the Google client once; if the permission is not granted it
            // switches to email login and closes this screen.
            LpBackend.Instance.Frontend.DoWithPermissionCheck(() =>
            {
                if (!FacebookSdk.IsInitialized)
                {
                    FacebookSdk.SdkInitialize(this);
                }

                if (_googleApiClient == null)
                {
                    _googleApiClient = new GoogleApiClient.Builder(this)
                        .AddConnectionCallbacks(this)            //from GoogleApiClient.IConnectionCallbacks
                        .AddOnConnectionFailedListener(this)    //from GoogleApiClient.IOnConnectionFailedListener
                        .AddApi(PlusClass.API)
                        .AddScope(new Android.Gms.Common.Apis.Scope("profile"))
                        .Build();
                }
            }, () =>
            {
                LpBackend.Instance.OnClickedToLoginWithEmail();
                Finish();
            },
            LpPermission.Accounts);
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Pairs with the Connect calls; the next Google click connects again.
            _googleApiClient?.Disconnect();
        }

        /// <summary>
        /// The base is not called, so back never just finishes this activity; instead it starts
        /// StartActivity with ClearTop, which drops the activities above an existing StartActivity
        /// in the task.
        /// </summary>
        public override void OnBackPressed()
        {
            var intent = new Intent(this, typeof(StartActivity));
            intent.AddFlags(ActivityFlags.ClearTop);
            intent.PutExtra("FLAG_START_ACTIVITY", 3);
            StartActivity(intent);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A Google resolution result reconnects only when OK; a cancel leaves the client
            // disconnected, and the early return keeps the result away from Facebook.
            if (requestCode == GoogleSignIn)
            {
                if (resultCode == Result.Ok)
                {
                    _googleApiClient?.Connect();
                }
                return;
            }

            // All other results go to the Facebook callback manager, but only when data is present
            // and a Facebook login has created a manager.
            if (data != null && _callbackManager != null)
            {
                _callbackManager.OnActivityResult(requestCode, (int) resultCode, data);
            }
        }

        public void OnConnected(Bundle connectionHint)
        {
            // The account permission is checked again here because reading the account name and
            // token needs it.
            LpBackend.Instance.Frontend.DoWithPermissionCheck(async delegate
            {
                try
                {
                    // The success path returns without hiding this indicator; it is hidden here
                    // only for an empty name, an exception or a denied permission.
                    LpBackend.Instance.Frontend.ShowLoadingIndicator(I18N.PLEASE_WAIT, ApplicationScreenType.Default);
                    string name = PlusClass.AccountApi.GetAccountName(_googleApiClient);
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        var token = "";

                        // GetToken blocks, so it runs on the thread pool and the delegate resumes
                        // after it; the account name is read again and null becomes an empty
                        // string.
                        await Task.Run(() => token = GoogleAuthUtil.GetToken(this, PlusClass.AccountApi.GetAccountName(_googleApiClient) ?? "", "oauth2:profile"));

                        LpBackend.Instance.LoadPersonalDataFromSocialNetwork(SocialNetworkType.Google, token, _backButtonEnabled, name);
                        return;
                    }

                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                }
                catch (Exception e)
                {
                    LpLogger.LOG_E("Cannot login via google", e);
                    LpBackend.Instance.Frontend.HideLoadingIndicator();
                }
            },
            delegate {
                LpLogger.LOG_E("Cannot login via google, cancelling");
                LpBackend.Instance.Frontend.HideLoadingIndicator();
            },
            LpPermission.Accounts);
        }

        public void OnConnectionFailed(ConnectionResult result)
        {
            // Without a resolution the failure is dropped and nothing else happens.
            if (!result.HasResolution) return;

            try
            {
                // The resolution UI returns through OnActivityResult with the GoogleSignIn request
                // code.
                result.StartResolutionForResult(this, GoogleSignIn);
            }
            catch (IntentSender.SendIntentException)
            {
                // If the resolution intent cannot be sent, the indicator is hidden and a new
                // connection is tried.
                LpBackend.Instance.Frontend.HideLoadingIndicator();
                _googleApiClient?.Connect();
            }
        }

        void LoadHtmlToTextView(string text, TextView textView)
        {
            // The mask keeps the RGB bits and drops alpha; for example, opaque black 0xFF000000
            // masks to 0 and formats as "#000000", matching the view's current color.
            int colFffff = 0xffffff;
            int newInt = colFffff & textView.CurrentTextColor;
            String hexColor = Java.Lang.String.Format("#%06X", newInt);

            string finalText = "<font color='" + hexColor + "'>" + text + "</font>";
            // The view is cleared first so that after AppendHtml it holds only the wrapped EULA
            // text.
            textView.Text = "";
            textView.AppendHtml(finalText);
        }

        /// <summary>
        /// Suspension is ignored; the client reconnects only through the button or a resolution
        /// result.
        /// </summary>
        public void OnConnectionSuspended(int cause)
        {
        }

        /// <summary>
        /// Adapts the Java IFacebookCallback interface to C# delegates; each handler is optional,
        /// and a null one makes its event a no-op.
        /// </summary>
        class FacebookCallback<TResult> : Java.Lang.Object, IFacebookCallback where TResult : Java.Lang.Object
        {
            public Action HandleCancel { get; set; }
            public Action<FacebookException> HandleError { get; set; }
            public Action<TResult> HandleSuccess { get; set; }

            public void OnCancel()
            {
                // The handler is copied to a local so the null check and the call use the same
                // delegate.
                var c = HandleCancel;
                if (c != null)
                      c();
            }

            public void OnError(FacebookException error)
            {
                var c = HandleError;
                if (c != null)
                    c (error);
            }

            public void OnSuccess(Java.Lang.Object result)
            {
                var c = HandleSuccess;
                if (c != null)
                    c (result.JavaCast<TResult>());
            }
        }
    }
}
