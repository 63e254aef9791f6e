/*
 * Collects a bank card number, expiry date and CVV, reformats the number and the expiry as the
 * user types, and hands all three texts to the payment module's AddCard when the bottom button is
 * pressed. Every text change reruns the module's validation to enable or disable the button, and
 * it clears that field's error. Errors that the base activity reports through OnEditTextError are
 * shown on the matching wrapper. The number and expiry handlers unsubscribe before rewriting their
 * own text and resubscribe afterwards. The number handler uses _prevCardNumberText, filled by a
 * BeforeTextChanged handler, to tell typing from deleting.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Support.Design.Widget;
using BackendLibrary;
using BackendLibrary.UserInterface;
using BackendLibrary.Utils.i18n;
using Frontend.Activities;
using Frontend.Customviews;
using Frontend.Utils.Androidextensions;

namespace Modules.PaymentProcessing
{
    [Activity(Theme = "@style/SyveTorTheme", LaunchMode = LaunchMode.SingleTop, ScreenOrientation = ScreenOrientation.Portrait, WindowSoftInputMode = SoftInput.AdjustResize)]
    public class BankCardInputInformationActivity : BaseActivity
    {
        #region Fields

        private EditText _actualityPeriodInput;
        private EditText _cardNumberInput;
        private EditText _cvvInput;
        /// <summary>
        /// Card number text captured just before each edit; its length is compared with the new
        /// text to tell an insertion from a deletion.
        /// </summary>
        private string _prevCardNumberText;
        private TextInputLayout _cardNumberWrapper;
        private TextInputLayout _actualityPeriodWrapper;
        private TextInputLayout _cvvInputWrapper;
        private BottomButton _bottomButton;

        #endregion

        public override ApplicationScreenType ScreenType { get { return ApplicationScreenType.BankCardInputInfomationScreen; } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.BankCardInputInformation);

            SupportActionBar.SetDisplayHomeAsUpEnabled(true);
            SupportActionBar.Title = TorriDor.PaymentTexts.PAYMENT;

            ShowPointsAction = false;

            _bottomButton = FindViewById<BottomButton>(Resource.Id.Bottom_Button_Fragment);
            _cardNumberInput = FindViewById<EditText>(Resource.Id.input_card_number);
            _actualityPeriodInput = FindViewById<EditText>(Resource.Id.input_card_data);
            _cvvInput = FindViewById<EditText>(Resource.Id.input_card_cvv);

            // Forward focus goes from number to expiry to CVV, and the expiry field also gets a
            // Next action so the keyboard can move on.
            _cardNumberInput.NextFocusForwardId = Resource.Id.input_card_data;
            _actualityPeriodInput.NextFocusForwardId = Resource.Id.input_card_cvv;
            _actualityPeriodInput.ImeOptions = ImeAction.Next;

            _cardNumberWrapper = FindViewById<TextInputLayout>(Resource.Id.bankcard_number_input_layout);
            _actualityPeriodWrapper = FindViewById<TextInputLayout>(Resource.Id.input_card_data_layout);
            _cvvInputWrapper = FindViewById<TextInputLayout>(Resource.Id.input_card_cvv_layout);

            _cardNumberWrapper.Hint = TorriDor.PaymentTexts.CREDIT_CARD_NUMBER;
            _actualityPeriodWrapper.Hint = TorriDor.PaymentTexts.CREDIT_CARD_DATE;
            _cvvInputWrapper.Hint = TorriDor.PaymentTexts.CREDIT_CARD_CVV;

            var icon = FindViewById<TextView>(Resource.Id.icon_help);
            icon.SetIconFontSymbol("H");

            icon.Click += (sender, args) => TorriDor.PaymentModule.Instance.OnClickedShowCVVHint();

            _bottomButton.ActionText.Text = TorriDor.PaymentModule.Instance.SaveCardButtonText;

            _bottomButton.SetActionButtonClick((sender, args) =>
            {
                TorriDor.PaymentModule.Instance.AddCard(_cardNumberInput.Text, _actualityPeriodInput.Text, _cvvInput.Text);

            });

            _bottomButton.ActionButtonInvalidate();

            // Subscribed alongside the TextChanged handler so the previous text is already stored
            // when that handler compares lengths.
            _cardNumberInput.BeforeTextChanged += (sender, args) => _prevCardNumberText = _cardNumberInput.Text;
            _cardNumberInput.TextChanged += CardNumberInputOnTextChanged;
            _actualityPeriodInput.TextChanged += ActualityPeriodInputOnTextChanged;
            // Five characters fits two digits, a slash and two digits, the shape the expiry
            // handler builds.
            _actualityPeriodInput.SetFilters(new IInputFilter[] { new Android.Text.InputFilterLengthFilter(5) });
            _cvvInput.SetFilters(new IInputFilter[] { new Android.Text.InputFilterLengthFilter(4) });

            _cvvInput.TextChanged += (sender, args) =>
            {
                ValidateEnableBottomButton();
                _cvvInputWrapper.ErrorEnabled = false;

                // Four characters is the most the CVV filter allows, so the keyboard is hidden
                // once the field is full.
                if (_cvvInput.Text.Length >= 4)
                    this.HideSoftKeyboard();
            };

            // Sets the initial button state, because no TextChanged event has fired yet.
            ValidateEnableBottomButton();

        }


        /// <summary>
        /// Shows an error from the base activity under the field it belongs to, and ignores any
        /// type other than the three card errors. The error stays until the user edits that field,
        /// whose TextChanged handler turns ErrorEnabled off.
        /// </summary>
        protected override void OnEditTextError(string error, TextFieldErrorType type)
        {
            switch (type)
            {
                case TextFieldErrorType.BankCardPanError:
                {
                    _cardNumberWrapper.Error = error;
                }
                break;
                case TextFieldErrorType.BankCardDateError:
                {
                    _actualityPeriodWrapper.Error = error;
                }
                break;
                case TextFieldErrorType.BankCardCvvError:
                {
                    _cvvInputWrapper.Error = error;
                }
                break;
            }
        }

        /// <summary>
        /// Called from every field's TextChanged handler and once at the end of OnCreate, so the
        /// button's enabled state always follows the module's check of the latest three texts.
        /// </summary>
        private void ValidateEnableBottomButton()
        {
            // Only for valid enable/disable Button before validation form
            if (TorriDor.PaymentModule.Instance.ValidateCardInputInformation(_cardNumberInput.Text, _actualityPeriodInput.Text, _cvvInput.Text, false))
                _bottomButton.EnableButton = true;
            else
                _bottomButton.EnableButton = false;
        }

        /// <summary>
        /// Keeps the separators in the card number in step with the pattern from GetFormat. Where
        /// the pattern character just before the cursor is not '*', a space is inserted when the
        /// user types, and that character is removed when the user deletes.
        /// </summary>
        private void CardNumberInputOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            ValidateEnableBottomButton();
            _cardNumberWrapper.ErrorEnabled = false;

            if (string.IsNullOrWhiteSpace(_cardNumberInput.Text))
            {
                return;
            }
            // Unsubscribed so that assigning Text below does not re-enter this handler; every exit
            // path after this point resubscribes.
            _cardNumberInput.TextChanged -= CardNumberInputOnTextChanged;

            var selection = _cardNumberInput.SelectionStart;

            string formatedText = TorriDor.ProductBankCard.GetFormat(_cardNumberInput.Text);

            // Patterns shorter than four characters get no separator handling, so the text stays
            // as typed.
            if (formatedText.Length < 4)
            {
                _cardNumberInput.SetSelection(selection);
                _prevCardNumberText = _cardNumberInput.Text;
                _cardNumberInput.TextChanged += CardNumberInputOnTextChanged;
                return;
            }

            // True when the edit added characters or kept the same length, false when it removed
            // some.
            var countNotIgnoredChars = _cardNumberInput.Text.Length >= _prevCardNumberText.Length;

            // The cursor is past the end of the pattern, so there is no pattern character to check
            // and the text is left alone.
            if (formatedText.Length <= selection - 1)
            {
                _cardNumberInput.SetSelection(selection);
                _prevCardNumberText = _cardNumberInput.Text;
                _cardNumberInput.TextChanged += CardNumberInputOnTextChanged;
                return;
            }

            // Index of the character just before the cursor, clamped to 0 at the start; the check
            // above keeps it inside formatedText.
            int cursorPosition = selection - 1;
            if (cursorPosition < 0)
            {
                cursorPosition = 0;
            }

            var c = formatedText.ElementAt(cursorPosition);
            if (c == '*')
            {
                _cardNumberInput.SetSelection(selection);
                _prevCardNumberText = _cardNumberInput.Text;
                _cardNumberInput.TextChanged += CardNumberInputOnTextChanged;
                return;
            }

            // Example, assuming the pattern has a non-'*' character at index 4: typing a fifth
            // digit gives 12345 with the cursor at 5, so cursorPosition is 4, the text becomes
            // 1234 5 and the cursor moves to 6, after the new digit.
            if (countNotIgnoredChars)
            {
                _cardNumberInput.Text = _cardNumberInput.Text.Insert(cursorPosition, " ");
                _cardNumberInput.SetSelection(selection + 1);
                _prevCardNumberText = _cardNumberInput.Text;
                _cardNumberInput.TextChanged += CardNumberInputOnTextChanged;
            }
            else
            {
                // On deletion, the character just before the cursor is also removed so that
                // backspacing over a separator does not leave it stranded, and the cursor is
                // placed at that index.
                _cardNumberInput.Text = _cardNumberInput.Text.Remove(cursorPosition, 1);

                _cardNumberInput.SetSelection(cursorPosition);

                _prevCardNumberText = _cardNumberInput.Text;
                _cardNumberInput.TextChanged += CardNumberInputOnTextChanged;
            }

        }

        /// <summary>
        /// Rebuilds the expiry as MM/YY from its digits on every change. For example, typing 1 then
        /// 2 gives 12, which becomes 12/, and typing 2 next gives 12/2, stripped to 122 and rebuilt
        /// as 12/2. Backspacing 12/ to 12 leaves 12 because AfterCount is not greater than
        /// BeforeCount, so the slash can be deleted.
        /// </summary>
        private void ActualityPeriodInputOnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            ValidateEnableBottomButton();
            _actualityPeriodWrapper.ErrorEnabled = false;

            _actualityPeriodInput.TextChanged -= ActualityPeriodInputOnTextChanged;

            var actualityPeriod = _actualityPeriodInput.Text.Replace("/", "");
            if (actualityPeriod.Length == 2 && textChangedEventArgs.AfterCount > textChangedEventArgs.BeforeCount)
            {
                actualityPeriod += "/";
            } else if (actualityPeriod.Length > 2)
            {
                actualityPeriod = actualityPeriod.Insert(2, "/");
            }

            _actualityPeriodInput.Text = actualityPeriod;
            // The cursor always goes to the end, because the rebuilt text can differ in length
            // from what was typed.
            _actualityPeriodInput.SetSelection(actualityPeriod.Length);

            _actualityPeriodInput.TextChanged += ActualityPeriodInputOnTextChanged;

            // Checked after resubscribing; a complete MM/YY moves focus on to the CVV field.
            if (_actualityPeriodInput.Text.Length >= 5)
            {
                _cvvInput.RequestFocus();
            }
        }

        /// <summary>
        /// The Up arrow in the action bar closes this screen, and any other item goes to the base
        /// activity.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    Finish();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
    }
}
