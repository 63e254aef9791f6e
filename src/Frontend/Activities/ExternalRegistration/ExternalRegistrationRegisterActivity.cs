/*
 * Collects name, surname and an optional email for external registration, with the phone number
 * shown read-only as passed in the intent. All labels come from the backend's registration
 * settings, and the email field is hidden when the settings have no email question. Continue hands
 * the four field texts to the backend, which validates them and reports errors per field through
 * OnEditTextError. Editing a field, or resuming the screen, clears those errors. Without settings
 * the screen closes at once, and the toolbar's up arrow also just finishes it.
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

namespace Frontend.Activities.ExternalRegistration
{
    [Activity(
        Theme = "@style/SyveTorTheme.Greeting",
        LaunchMode = LaunchMode.SingleTask, 
        ScreenOrientation = ScreenOrientation.Portrait, 
        WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateHidden
   )]
    public class ExternalRegistrationRegisterActivity : BaseActivity
    {
        private TextInputLayout _phoneInputWrapper;
        private TextInputLayout _nameInputWrapper;
        private TextInputLayout _surnameInputWrapper;
        private TextInputLayout _emailInputWrapper;
        private NavigationButtonsView _navigationButtons;

        public override ApplicationScreenType ScreenType
        {
            get { return ApplicationScreenType.ExternalRegistrationFormScreen; }
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.ExternalRegistrationRegister);
            // Enables the up arrow that OnOptionsItemSelected handles.
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            ShowPointsAction = false;
            _phoneInputWrapper = FindViewById<TextInputLayout>(Resource.Id.registration_input_phone_wrapper);
            _nameInputWrapper = FindViewById<TextInputLayout>(Resource.Id.registration_input_name_wrapper);
            _surnameInputWrapper = FindViewById<TextInputLayout>(Resource.Id.registration_input_surname_wrapper);
            _emailInputWrapper = FindViewById<TextInputLayout>(Resource.Id.registration_input_email_wrapper);

            ExternalRegistrationSettings settings = null;
            try
            {
                // Any exception while reading the settings leaves them null, which closes the
                // activity below.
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
            FindViewById<TextView>(Resource.Id.registration_hint).Text = settings.EnterRegistrationDataText;
            _phoneInputWrapper.Hint = settings.YourPhoneText;
            // Removing the key listener stops typing into the phone field, so the number from the
            // previous step is sent unchanged.
            FindViewById<EditText>(Resource.Id.registration_input_phone).KeyListener = null;
            _nameInputWrapper.Hint = settings.YourNameText;
            _surnameInputWrapper.Hint = settings.YourSurnameText;
            // Without an email question the email row is hidden, but its text is still read and
            // passed on Continue.
            if (settings.EmailQuestion != null)
            {
                _emailInputWrapper.Hint = settings.EmailQuestion.Title;
            }
            else
            {
                _emailInputWrapper.Visibility = ViewStates.Gone;
            }


            var phoneInput = FindViewById<StyledEditText>(Resource.Id.registration_input_phone);
            // The phone comes from the "MESSAGE_PHONE" extra of the starting intent; a missing
            // extra yields null.
            phoneInput.Text = Intent.GetStringExtra("MESSAGE_PHONE");

            _navigationButtons = FindViewById<NavigationButtonsView>(Resource.Id.navigation_buttons);

            _navigationButtons.SetOneLongAccentButton(I18N.CONTINUE, (sender, args) =>
            {
                // Texts are read when Continue is tapped and passed in the order phone, name,
                // surname, email.
                LpBackend.Instance.OnClickedNextButtonOnExternalRegistrationFormScreen(phoneInput.Text, FindViewById<EditText>(Resource.Id.registration_input_name).Text, FindViewById<EditText>(Resource.Id.registration_input_surname).Text, FindViewById<EditText>(Resource.Id.registration_input_email).Text);
            });

            // Each field clears only its own error when edited, so errors on the other fields stay
            // visible.
            phoneInput.TextChanged += (sender, args) =>
            {
                _phoneInputWrapper.ErrorEnabled = false;
            };

            FindViewById<EditText>(Resource.Id.registration_input_name).TextChanged += (sender, args) =>
            {
                _nameInputWrapper.ErrorEnabled = false;
            };

            FindViewById<EditText>(Resource.Id.registration_input_surname).TextChanged += (sender, args) =>
            {
                _surnameInputWrapper.ErrorEnabled = false;
            };

            FindViewById<EditText>(Resource.Id.registration_input_email).TextChanged += (sender, args) =>
            {
                _emailInputWrapper.ErrorEnabled = false;
            };
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Errors from an earlier visit are cleared on return; the null checks skip any wrapper
            // that was not assigned.
            if (_phoneInputWrapper != null)
            {
                _phoneInputWrapper.ErrorEnabled = false;
            }

            if (_nameInputWrapper != null)
            {
                _nameInputWrapper.ErrorEnabled = false;
            }

            if (_surnameInputWrapper != null)
            {
                _surnameInputWrapper.ErrorEnabled = false;
            }

            if (_emailInputWrapper != null)
            {
                _emailInputWrapper.ErrorEnabled = false;
            }
        }
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                // The up arrow closes this screen, returning to the activity below it in the back
                // stack.
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Maps each form-screen error type to its field wrapper and shows the message there; types
        /// belonging to other screens are ignored.
        /// </summary>
        protected override void OnEditTextError(string error, TextFieldErrorType type)
        {
            switch (type)
            {
                case TextFieldErrorType.ExternalRegistrationFormScreenPhoneError:
                    _phoneInputWrapper.ErrorEnabled = true;
                    _phoneInputWrapper.Error = error;
                    break;
                case TextFieldErrorType.ExternalRegistrationFormScreenNameError:
                    _nameInputWrapper.ErrorEnabled = true;
                    _nameInputWrapper.Error = error;
                    break;
                case TextFieldErrorType.ExternalRegistrationFormScreenSurnameError:
                    _surnameInputWrapper.ErrorEnabled = true;
                    _surnameInputWrapper.Error = error;
                    break;
                case TextFieldErrorType.ExternalRegistrationFormScreenEmailError:
                    _emailInputWrapper.ErrorEnabled = true;
                    _emailInputWrapper.Error = error;
                    break;
            }
        }
    }
}
