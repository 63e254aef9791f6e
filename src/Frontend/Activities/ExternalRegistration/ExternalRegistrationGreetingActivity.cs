/*
 * Asks for a phone number on the first external-registration screen. Labels, agreement text and an
 * optional consent checkbox all come from the backend's registration settings. Continue sends the
 * phone text and the checkbox state to the backend, which validates them and reports a field error
 * back through OnEditTextError. The error is cleared again as soon as the user types or the screen
 * resumes, and without settings the screen closes at once.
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
using Frontend.Customviews;
using Android.Views.InputMethods;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using Frontend.Utils.Androidextensions;

namespace Frontend.Activities.ExternalRegistration
{
    [Activity(
        Theme = "@style/SyveTorTheme.Greeting",
        LaunchMode = LaunchMode.SingleTask, 
        ScreenOrientation = ScreenOrientation.Portrait, 
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden
   )]
    public class ExternalRegistrationGreetingActivity : BaseActivity
    {
        private TextInputLayout _phoneInputWrapper;
        private NavigationButtonsView _navigationButtons;

        public override ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.ExternalRegistrationStartScreen; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ExternalRegistrationGreeting);
            ShowPointsAction = false;
            _phoneInputWrapper = FindViewById<TextInputLayout>(Resource.Id.registration_input_phone_wrapper);

            // Any exception while reading the settings is treated like missing settings, so the
            // activity finishes instead of showing an empty form.
            ExternalRegistrationSettings settings = null;
            try
            {
                settings = LpBackend.Instance.ExternalRegistrationSettings;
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
            _phoneInputWrapper.Hint = settings.YourPhoneText;
            FindViewById<TextView>(Resource.Id.registration_hint).Text = settings.EnterPhoneText;
            FindViewById<TextView>(Resource.Id.registration_text_checkbox).Text = settings.CheckboxText;

            var phoneInput = FindViewById<StyledEditText>(Resource.Id.registration_input_phone);
            phoneInput.SetLpPhoneStyle();

            var agreementLink = FindViewById<TextView>(Resource.Id.registration_text_eula);
            agreementLink.Text = "";
            // The agreement text is HTML; its "<html>" and "</html>" tags are stripped before it
            // is appended as formatted text.
            agreementLink.AppendHtml(settings.EulaLink.Replace("<html>", "").Replace("</html>", ""));

            // The checkbox row appears only when the settings give non-blank text for it.
            FindViewById<ViewGroup>(Resource.Id.registration_layout_checkbox).Visibility = !string.IsNullOrWhiteSpace(settings.CheckboxText) ? ViewStates.Visible : ViewStates.Gone;

            _navigationButtons = FindViewById<NavigationButtonsView>(Resource.Id.navigation_buttons);

            _navigationButtons.SetOneLongAccentButton(I18N.CONTINUE, (sender, args) =>
            {
                // The phone text and checkbox are read at tap time, so their current values are
                // sent.
                LpBackend.Instance.OnClickedNextButtonOnExternalRegistrationStartScreen(phoneInput.Text, FindViewById<CheckBox>(Resource.Id.registration_checkbox).Checked);
            });

            phoneInput.TextChanged += (sender, args) =>
            {
                // Typing clears a previously shown phone error.
                _phoneInputWrapper.ErrorEnabled = false;
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Clears an error left from an earlier visit when the screen comes back.
            if (_phoneInputWrapper != null)
            {
                _phoneInputWrapper.ErrorEnabled = false;
            }
        }

        /// <summary>
        /// Only the start-screen phone error is shown; other error types are ignored here.
        /// </summary>
        protected override void OnEditTextError(string error, TextFieldErrorType type)
        {
            switch (type)
            {
                case TextFieldErrorType.ExternalRegistrationStartScreenPhoneError:
                    _phoneInputWrapper.ErrorEnabled = true;
                    _phoneInputWrapper.Error = error;
                    break;
            }
        }
    }
}
