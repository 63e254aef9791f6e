/*
 * Hosts a NativeFormFragment in one of three modes, chosen by the screen type the base class reads
 * from the intent: personal info or the start questionnaire, a form card, or a custom/open-URL
 * form. Each mode creates the fragment, or reuses the one restored after recreation, and sets the
 * header text, the done-button text and a done action that sends the fragment's answers to
 * LpBackend. The shared code after the switch then shows or hides the header and connects the
 * bottom button to that action. An unsupported type, or a form card that cannot be found, closes
 * the activity before this shared setup runs.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using BackendLibrary.Backend.ModelFolder;
using BackendLibrary.Backend.ModelFolder.Cards.Coupons;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Frontend.Fragments;

namespace Frontend.Activities
{
    [Activity(Theme = "@style/SyveTorTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormActivity : BaseActivity
    {
        /// <summary>
        /// These are intent extra keys read in OnCreate.
        /// </summary>
        public const String PersonalInfoScreenWhenShow = "PERSONAL_INFO_SCREEN_WHEN_SHOW";
        public const String ExitAppOnClosingActivity = "EXIT_APP_ON_CLOSING_ACTIVITY";

        public const String FormId = "FORM_ID";
        public const String FormVersion = "FORM_VERSION";

        private String _headerText;
        private String _doneButtonText;
        private Action _onDoneButtonAction;
        private FormCard _formCard;
        private NativeFormFragment _formFragment;
        private Customviews.BottomButton _bottomButton;
        /// <summary>
        /// Stays true unless the personal-info path reads false from the intent; when false, Back
        /// and the Up arrow are both disabled.
        /// </summary>
        private bool _canGoBack = true;

        public override ApplicationScreenType ScreenType => IntentApplicaitonScreenType;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_form);
            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = "";
            // After recreation, the fragment manager has already re-added the fragment, so it is
            // reused. A second Add would stack a duplicate.
            var restoredFragment = bundle == null ? null : SupportFragmentManager.FindFragmentById(Resource.Id.fragment_container) as NativeFormFragment;

            switch (IntentApplicaitonScreenType)
            {
                case ApplicationScreenType.PersonalInfoScreen:
                case ApplicationScreenType.StartQuestionaryScreen:
                    // The int extra is cast to WhenShow and defaults to 0 when the extra is
                    // missing.
                    var whenShow = (WhenShow)this.Intent.GetIntExtra(PersonalInfoScreenWhenShow, 0);
                    _canGoBack = this.Intent.GetBooleanExtra(ExitAppOnClosingActivity, true);
                    SupportActionBar.SetDisplayHomeAsUpEnabled(_canGoBack);
                    _formFragment = restoredFragment ?? NativeFormFragment.NewInstance(
                        NativeFormFragment.Type.PersonalInfo,
                        whenShow);

                    if (restoredFragment == null)
                    {
                        SupportFragmentManager.BeginTransaction()
                            .Add(Resource.Id.fragment_container, _formFragment)
                            .Commit();
                    }

                    // When Back is allowed, this acts as an edit screen (no header, Save).
                    // Otherwise it is a required step with the backend's header and Submit.
                    _headerText = _canGoBack ? null : LpBackend.Instance.GetTextEnterPersonalInfo(whenShow);
                    _doneButtonText = _canGoBack ? I18N.SAVE : I18N.SUBMIT;
                    _onDoneButtonAction = () =>
                    {
                        LpBackend.Instance.OnClickedNextButtonOnPersonalInfoScreen(_formFragment.GetAnswers(), _canGoBack);
                    };
                    break;
                case ApplicationScreenType.FormCardScreen:
                    SupportActionBar.Hide();

                    var formCardId = this.Intent.GetIntExtra("CARD_ID", 0);
                    // A missing id (default 0) or a non-positive one leaves _formCard null, which
                    // finishes the activity below.
                    if (formCardId > 0)
                    {
                        _formCard = (FormCard)LpBackend.Instance.GetCard(formCardId);
                    }

                    if (_formCard == null)
                    {
                        LpLogger.LOG_W("FormCard is null");
                        Finish();
                        return;
                    }

                    // The questionnaire fragment is given the form card's id.
                    _formFragment = restoredFragment ?? NativeFormFragment.NewInstance(
                        NativeFormFragment.Type.Questionnaire,
                        _formCard.Id);

                    if (restoredFragment == null)
                    {
                        SupportFragmentManager.BeginTransaction()
                            .Add(Resource.Id.fragment_container, _formFragment)
                            .Commit();
                    }

                    _headerText = _formCard.Header;
                    _doneButtonText = _formCard.SubmitButtonText;
                    _onDoneButtonAction = () =>
                    {
                        LpBackend.Instance.OnClickedSubmitButtonOnFormCardScreen(
                            _formCard,
                            _formFragment.GetAnswers());
                    };
                    break;
                case ApplicationScreenType.OpenUrlCardScreen:
                case ApplicationScreenType.CustomFormScreen:


                    // The form id and version both default to -1 and are passed through as-is to
                    // the model lookup and the fragment.
                    var formId = this.Intent.GetIntExtra(FormId, -1);
                    var formVersion = this.Intent.GetLongExtra(FormVersion, -1);
                    var nonNativeForm = LpBackend.Instance.GetFormFromModel(formId, formVersion);

                    var formFragment = restoredFragment ?? NativeFormFragment.NewInstance(
                        NativeFormFragment.Type.FormCard,
                        formId,
                        formVersion
                    );

                    if (restoredFragment == null)
                    {
                        this.SupportFragmentManager.BeginTransaction()
                            .Add(Resource.Id.fragment_container, formFragment)
                            .Commit();
                    }

                    // The form header becomes the action bar title only when non-empty.
                    // _headerText stays unset here, so the header view is hidden.
                    var title = nonNativeForm.Header;
                    if (!string.IsNullOrEmpty(title))
                    {
                        SupportActionBar.Title = title;
                    }

                    _doneButtonText = nonNativeForm.SubmitButton;
                    _onDoneButtonAction = () =>
                    {
                        LpBackend.Instance.OnClickedNextButtonOnFormScreen(formFragment.GetAnswers(), nonNativeForm);
                    };
                    break;
                // The return skips the shared setup below, which relies on a done action having
                // been set.
                default:
                    LpLogger.LOG_W("Unsupported screen type" );
                    Finish();
                    return;
            }

            var headerText = FindViewById<TextView>(Resource.Id.headerText);

            if (!String.IsNullOrEmpty(_headerText))
            {
                headerText.Text = _headerText;
                headerText.Visibility = ViewStates.Visible;
            }
            else
            {
                headerText.Visibility = ViewStates.Gone;
            }

            _bottomButton = FindViewById<Customviews.BottomButton>(Resource.Id.texts_of_button_layout);
            _bottomButton.SetActionButtonClick((sender, args) =>
            {
                // By this point every branch that does not return has assigned
                // _onDoneButtonAction.
                _onDoneButtonAction.Invoke();
            });

            _bottomButton.ActionText.Text = _doneButtonText;
            _bottomButton.ActionButtonInvalidate();
        }

        protected override void OnRestoreInstanceState (Bundle savedInstanceState)
        {
            // Skips the base implementation so the state of the inner fragment is not restored here
        }

        public override void OnBackPressed()
        {
            // When _canGoBack is false, the Back key is ignored entirely.
            if (_canGoBack)
            {
                base.OnBackPressed();
            }
        }
    }
}
