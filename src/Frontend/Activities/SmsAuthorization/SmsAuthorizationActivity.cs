/*
 * Asks for the code sent by SMS to the phone number passed in the intent's "MESSAGE_PHONE" extra.
 * Texts and the resend timeout come from the backend's SMS validation settings. Continue sends the
 * phone and the entered code to the backend, and the resend button asks it for a new SMS.
 * RestartTimer disables resend for the configured timeout, updates a countdown text on each tick
 * and enables the button when it ends; OnCreate starts it once. Code errors arrive through
 * OnEditTextError, and a tappable link starts a call to technical support.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.App;
using Android.Widget;
using Android.Text;
using BackendLibrary;
using Frontend.Helpers;
using Frontend.Utils;
using Plugin.Messaging;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Text.Method;
using Android.Graphics;
using Android.Text.Style;
using Frontend.Customviews;
using Android.Views.InputMethods;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using HockeyApp.Android.Utilities;

namespace Frontend.Activities.SmsAuthorization
{
    [Activity(
        Theme = "@style/SyveTorTheme.Greeting",
        LaunchMode = LaunchMode.SingleTask, 
        ScreenOrientation = ScreenOrientation.Portrait, 
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden
   )]
    public class SmsAuthorizationActivity : BaseActivity
    {
        private Button _retryButton;
        private TextView _timeText;
        private TextInputLayout _codeInputWrapper;
        private EditText _codeInput;
        private NavigationButtonsView _navigationButtons;

        public override ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.SmsAuthorizationScreen; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.SmsAuthorization);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ShowPointsAction = false;
            _codeInputWrapper = FindViewById<TextInputLayout>(Resource.Id.sms_authorization_input_password_wrapper);
            _timeText = FindViewById<TextView>(Resource.Id.sms_authorization_text_time);
            _retryButton = FindViewById<Button>(Resource.Id.sms_authorization_button_resend);

            ExternalSmsValidationSettings settings = null;
            try
            {
                // Any exception while reading the settings leaves them null, which closes the
                // activity below.
                settings = LpBackend.Instance.ExternalSmsValidationSettings;
            }
            catch (Exception e)
            {
            }

            if (settings == null)
            {
                Finish();
                return;
            }


            FindViewById<TextView>(Resource.Id.toolbar_title).Text = settings.Header;
            // The information text is a format string whose first placeholder receives the phone
            // number.
            FindViewById<TextView>(Resource.Id.sms_authorization_text_action).Text = string.Format(settings.SmsInformationText, Intent.GetStringExtra("MESSAGE_PHONE"));
            _codeInputWrapper.Hint = settings.SmsEnterCodePlaceholderText;
            _codeInput = FindViewById<EditText>(Resource.Id.sms_authorization_input_password);
            var iconsFont = FontsLoader.LoadTypeface(this, "icon_fonts.ttf");
            FindViewById<TextView>(Resource.Id.sms_authorization_text_icon).SetTypeface(iconsFont, TypefaceStyle.Normal);
            FindViewById<TextView>(Resource.Id.sms_authorization_text_icon).Text = "w";
            // The timer layout stays hidden until a countdown finishes.
            FindViewById<View>(Resource.Id.sms_authorization_layout_timer).Visibility = ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.sms_authorization_text_resend_unavailable).Text = settings.SmsNotRecievedText;

            //Обработка клика на телефон
            var link = new SpannableString(I18N.CALL_TO_TECHSUPPORT);
            // The span covers the whole support text, and the LinkMovementMethod set below is what
            // lets the span receive taps.
            link.SetSpan(new CallTsSpan(), 0, I18N.CALL_TO_TECHSUPPORT.Length, SpanTypes.ExclusiveExclusive);
            var linkTextView = FindViewById<TextView>(Resource.Id.password_recover_text_techsupport);
            linkTextView.Text = "";
            linkTextView.Append(link);
            linkTextView.MovementMethod = LinkMovementMethod.Instance;
            linkTextView.SetLinkTextColor(Resources.GetColor(Resource.Color.PinkPrimary));
            _retryButton.Text = settings.SmsRetryButtonText.ToUpper();

            _retryButton.Click += (sender, args) =>
            {
                // The tap only requests the SMS and does not restart the countdown, so the button
                // stays enabled until RestartTimer runs again.
                LpBackend.Instance.OnClickedRequestSmsOnExternalSmsConfirmationScreen(Intent.GetStringExtra("MESSAGE_PHONE"));
            };

            _navigationButtons = FindViewById<NavigationButtonsView>(Resource.Id.navigation_buttons);

            _navigationButtons.SetOneLongAccentButton(I18N.CONTINUE, (sender, args) =>
            {
                LpBackend.Instance.OnClickedNextButtonOnExternalSmsConfirmationScreen(Intent.GetStringExtra("MESSAGE_PHONE"), _codeInput.Text);
            });

            RestartTimer();
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        public void RestartTimer()
        {
            // The work runs on the UI thread because it touches views directly, so callers on
            // other threads can use this method.
            RunOnUiThread(() =>
            {
                _retryButton.Enabled = false;

                ExternalSmsValidationSettings settings = null;
                try
                {
                    settings = LpBackend.Instance.ExternalSmsValidationSettings;
                }
                catch (Exception e)
                {
                }

                // If the settings cannot be read, the resend button stays disabled and no
                // countdown starts.
                if (settings == null)
                {
                    return;
                }

                int retryTimeoutSeconds = settings.RetrySmsRequestTimeoutSeconds;
                _timeText.Text = LpBackend.Instance.GetSmsAuthorizationTimerText(retryTimeoutSeconds);
                // The timeout is passed in milliseconds with a 1000 ms step. Remaining
                // milliseconds are divided by 1000 and truncated, so a 60-second timeout starts at
                // 60000, and a tick with 45300 left shows 45.
                var timer = new AndroidCountDownTimer(retryTimeoutSeconds * 1000, 1000, () =>
                {
                    // When the countdown ends, resend is enabled, the text shows zero and the
                    // timer layout becomes visible.
                    _retryButton.Enabled = true;
                    _timeText.Text = LpBackend.Instance.GetSmsAuthorizationTimerText(0);
                    FindViewById<View>(Resource.Id.sms_authorization_layout_timer).Visibility = ViewStates.Visible;
                }, (remained) =>
                {
                    _timeText.Text = LpBackend.Instance.GetSmsAuthorizationTimerText((int) (remained/1000));
                });

                timer.Start();
            });
        }

        /// <summary>
        /// Only the SMS code error type is shown, under the code field; other types are ignored.
        /// </summary>
        protected override void OnEditTextError(string error, TextFieldErrorType type)
        {
            switch (type)
            {
                case TextFieldErrorType.ExternalRegistrationFormSmsCodeError:
                    _codeInputWrapper.ErrorEnabled = true;
                    _codeInputWrapper.Error = error;
                    break;
            }
        }

        /// <summary>
        /// Tapping the span asks the backend to start a call to technical support.
        /// </summary>
        internal class CallTsSpan : ClickableSpan
        {
            public override void OnClick(View widget)
            {
                LpBackend.Instance.MakeCallToTechsupport();
            }
        }
    }
}
