/*
 * Provides a debug settings screen. It shows the app version and user id, and its buttons forward
 * clear-cache, sync and send-logs straight to LpBackend. The server URL and partner id are only
 * edited here: the radio buttons fill in the URL field, and nothing is applied until
 * ApplyConfigChanges runs from the Done key in either field or from the apply button. The
 * build-mode and show-coupon-id switches write static configuration as soon as they are toggled.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using TorriDor.Configuration;

namespace Frontend.Activities
{
    [Activity(Theme = "@style/Theme.AppCompat.Light", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DebugActivity : BaseActivity
    {
        private EditText _serverUrlTextView;
        private EditText _partnerIdInput;
        private SwitchCompat _switchBuildMode;
        private SwitchCompat _switchShowCouponId;

        public override ApplicationScreenType ScreenType => ApplicationScreenType.DebugScreen;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_debug_settings);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.SetTitle(Resource.String.debug);

            // Application version
            FindViewById<TextView>(Resource.Id.debugVersion).Text = $"version: {LpBackend.Instance.PlatformConfiguration.ApplicationVersion}";
            FindViewById<TextView>(Resource.Id.debugUserId).Text = $"user id: {LpBackend.Instance.PublicId}";

            // Each debug button calls a matching LpBackend handler, with no confirmation step.
            FindViewById<Button>(Resource.Id.buttonClearCache)
                .Click += (sender, args) => { LpBackend.Instance.OnClickedClearCacheOnDebugScreen(); };

            FindViewById<Button>(Resource.Id.buttonSyncData)
                .Click += (sender, args) => { LpBackend.Instance.OnClickedDoSyncOnDebugScreen(); };

            FindViewById<Button>(Resource.Id.buttonSendLog)
                .Click += (sender, args) => { LpBackend.Instance.OnClickedSendLogsOnDebugScreen(); };

            // This button only shows a toast saying the function is unavailable.
            FindViewById<Button>(Resource.Id.buttonSendPushchainsToServer)
                .Click += delegate
                {
                    Toast.MakeText(this, "Function unavailable", ToastLength.Short).Show();
                };

            _partnerIdInput = FindViewById<EditText>(Resource.Id.debugPartnerId);
            _partnerIdInput.Text = LpBackend.Instance.PartnerId.ToString();

            _serverUrlTextView = FindViewById<EditText>(Resource.Id.debugServerUrl);
            // Pressing Done on the partner-id keyboard applies both fields, not just this one.
            _partnerIdInput.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Done)
                {
                    ApplyConfigChanges();
                }
            };

            // Matches the current URL to a known server to pick a radio button. If no server
            // matches, none is checked, because the group is cleared first.
            var currentServer = Server.GetServerByUrl(LpBackend.Instance.ServerUrl);

            _serverUrlTextView.Text = LpBackend.Instance.ServerUrl;
            _serverUrlTextView.EditorAction += (sender, e) =>
            {
                if (e.ActionId == ImeAction.Done)
                {
                    ApplyConfigChanges();
                }
            };
            _serverUrlTextView.SetOnKeyListener(new ServerUrlKeyListener());

            // Clears any checked state before one of the branches below selects the matching radio
            // button.
            FindViewById<RadioGroup>(Resource.Id.debugServerSelection).ClearCheck();

            if (currentServer == Server.RELEASE_SERVER)
            {
                FindViewById<RadioGroup>(Resource.Id.debugServerSelection).Check(Resource.Id.releaseServerRadio);
            }
            else if (currentServer == Server.TEST_SERVER)
            {
                FindViewById<RadioGroup>(Resource.Id.debugServerSelection).Check(Resource.Id.testServerRadio);
            }
            else if (currentServer == Server.ALPHA_TEST_SERVER)
            {
                FindViewById<RadioGroup>(Resource.Id.debugServerSelection).Check(Resource.Id.alphaTestServerRadio);
            }
            else if (currentServer == Server.AUTOTEST_SERVER)
            {
                FindViewById<RadioGroup>(Resource.Id.debugServerSelection).Check(Resource.Id.autotestServerRadio);
            }
            else if (currentServer == Server.TEST2_SERVER)
            {
                FindViewById<RadioGroup>(Resource.Id.debugServerSelection).Check(Resource.Id.test2ServerRadio);
            }

            // A radio click only fills in the URL field; ApplyConfigChanges has to run before the
            // change takes effect.
            FindViewById<RadioButton>(Resource.Id.releaseServerRadio)
                .Click += (sender, args) =>
                {
                    _serverUrlTextView.Text = Server.RELEASE_SERVER.UrlGet;
                };

            FindViewById<RadioButton>(Resource.Id.testServerRadio)
                .Click += (sender, args) =>
                {
                    _serverUrlTextView.Text = Server.TEST_SERVER.UrlGet;
                };
            FindViewById<RadioButton>(Resource.Id.alphaTestServerRadio)
                .Click += (sender, args) =>
                {
                    _serverUrlTextView.Text = Server.ALPHA_TEST_SERVER.UrlGet;
                };

            FindViewById<RadioButton>(Resource.Id.autotestServerRadio)
                .Click += (sender, args) =>
                {
                    _serverUrlTextView.Text = Server.AUTOTEST_SERVER.UrlGet;
                };

            FindViewById<RadioButton>(Resource.Id.test2ServerRadio)
                .Click += (sender, args) =>
                {
                    _serverUrlTextView.Text = Server.TEST2_SERVER.UrlGet;
                };
            FindViewById<Button>(Resource.Id.apply_server_setting)
                .Click += (sender, args) =>
                {
                    ApplyConfigChanges();
                };

            _switchBuildMode = FindViewById<SwitchCompat>(Resource.Id.switchMode);
            _switchBuildMode.Checked = Configuration.BuildMode == BuildMode.Release;
            // Sets the switch label to match its initial state; the CheckedChange handler keeps it
            // in sync from then on.
            GetTextByChecked(_switchBuildMode.Checked);
            _switchBuildMode.CheckedChange += (sender, args) =>
            {
                GetTextByChecked(args.IsChecked);
                // Checked means Release and unchecked means Test. The change is written to the
                // static Configuration immediately.
                Configuration.BuildMode = args.IsChecked ? BuildMode.Release : BuildMode.Test;
            };

            _switchShowCouponId = FindViewById<SwitchCompat>(Resource.Id.showCouponIdInOrder);
            _switchShowCouponId.Checked = DebugConfigurations.ShowCouponId;
            _switchShowCouponId.Text = "Show coupon id";
            _switchShowCouponId.CheckedChange += (sender, args) =>
            {
                DebugConfigurations.ShowCouponId = args.IsChecked;
            };
        }

        private void GetTextByChecked(bool argsIsChecked)
        {
            _switchBuildMode.Text = argsIsChecked ? "BuildMode release" : "BuildMode test";
        }

        /// <summary>
        /// The partner id must parse as an int. For example, "12a" shows a toast and sends nothing.
        /// The URL is passed on exactly as typed.
        /// </summary>
        private void ApplyConfigChanges()
        {
            int partnerId;
            if (!int.TryParse(_partnerIdInput.Text, out partnerId))
            {
                Toast.MakeText(this, "Invalid partner id", ToastLength.Short).Show();
                return;
            }
            LpBackend.Instance.OnClickedChangePersistenceFieldsOnDebugScreen(
                _serverUrlTextView.Text,
                partnerId);
        }
    }

    /// <summary>
    /// Holds process-wide debug flags. Since it is a static field, ShowCouponId goes back to false
    /// whenever the process restarts.
    /// </summary>
    public static class DebugConfigurations
    {
        public static bool ShowCouponId = false;
    }

    /// <summary>
    /// Returning false from OnKey leaves every key event unconsumed, so the EditText handles typing
    /// and the Done action as usual.
    /// </summary>
    public class ServerUrlKeyListener : Java.Lang.Object, View.IOnKeyListener
    {
        #region IOnKeyListener implementation

        public bool OnKey(View v, Keycode keyCode, KeyEvent e)
        {
            return false;
        }

        #endregion
    }
}
