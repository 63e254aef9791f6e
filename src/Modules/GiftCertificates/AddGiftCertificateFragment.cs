/*
 * Keypad screen for entering a gift certificate code. Each keypress reported by the base keyboard
 * fragment is folded into _code by the module's pattern formatter. The input view is then redrawn
 * as the typed characters followed by the unused tail of GiftCertificatesModule.Pattern in dark
 * gray. Both submit routes hand the shown text to the module, and the activity closes with
 * Result.Ok only when the module accepts it.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Frontend.Activities;
using Frontend.Activities.Viewhelpers;
using Frontend.Customviews;
using Frontend.Utils.Androidextensions;
using TorriDor;
using Java.Lang;

namespace Modules.GiftCertificates
{
    public class AddGiftCertificateFragment : LpKeyboardFragment
    {
        private BottomButton _bottomButton;

        /// <summary>
        /// Keypad height as a share of screen width: on a 1080 px wide screen the keypad container
        /// gets 864 px.
        /// </summary>
        const double KeypadRatio = 0.8;

        /// <summary>
        /// Characters typed so far, without placeholder characters; rebuilt on every keypress and
        /// reset to empty in OnCreate.
        /// </summary>
        private string _code;

        public static AddGiftCertificateFragment NewInstance(bool showInputButton)
        {
            var arg = new Bundle();
            arg.PutBoolean(LpKeyboardInputButton, showInputButton);
            arg.PutBoolean(LpKeyboardVariableTextSize, false);

            // ShowsDialog false makes the fragment render inline rather than as a dialog.
            return new AddGiftCertificateFragment {Arguments = arg, ShowsDialog = false};
        }

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Caps input at the pattern length, which UpdateCodeInTextView relies on so that
            // placeholderCount does not go below zero.
            MaxLength = GiftCertificatesModule.Pattern.Length;
            DefaultValueNum = "";
            _code = "";
        }

        protected override void OnClickInputButton(string inputText)
        {
            // The argument is ignored because MainButtonClick reads InputView itself, so both
            // submit controls behave the same.
            MainButtonClick(null, null);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            _bottomButton = view.FindViewById<BottomButton>(Resource.Id.bottom_button);

            // When the base fragment shows its own input button, the bottom button is hidden so
            // only one submit control is visible.
            if (InputButtonVisible)
            {
                _bottomButton.Visibility = ViewStates.Gone;
            }
            else
            {
                _bottomButton.SetActionButtonClick(MainButtonClick);
                _bottomButton.ActionButtonInvalidate();
            }
            view.FindViewById(Resource.Id.keypadContainer).LayoutParameters.Height =
                    (int) (Activity.GetScreenWidthPx()*KeypadRatio);

            UpdateCodeInTextView();

            return view;
        }


        private void MainButtonClick(object sender, EventArgs eventArgs)
        {
            // On failure the screen stays open with the code intact; on success the starting
            // activity receives Ok.
            if (GiftCertificatesModule.Instance.AddNewGiftCertificate(InputView.Text))
            {
                Activity.SetResult(Result.Ok);
                Activity.Finish();
            }
        }

        private void UpdateCodeInTextView()
        {
            int digitCount = _code.Length;
            // Example: with an 8-character pattern and _code "123", digitCount is 3 and
            // placeholderCount is 5, so the last five pattern characters are appended and the span
            // colours indices 3 to 8 dark gray.
            int placeholderCount = GiftCertificatesModule.Pattern.Length - _code.Length;
            var placeholder = GiftCertificatesModule.Pattern.Substring(digitCount, placeholderCount);

            var result = new SpannableStringBuilder(_code + placeholder);
            var darkGrayColor = new Android.Graphics.Color(ContextCompat.GetColor(Context, Resource.Color.LPInputDarkGrayColor));

            result.SetSpan(new ForegroundColorSpan(darkGrayColor),
                digitCount, digitCount + placeholderCount, SpanTypes.ExclusiveExclusive);

            InputView.SetText(result, TextView.BufferType.Normal);

        }

        public override string TextForChanged()
        {
            return _code;
        }

        protected override int GetLayoutRes()
        {
            return Resource.Layout.AddGiftCertificateFragmentLayout;
        }

        protected override void TextChanged(string text, string symbol, bool delete)
        {
            // The new code is derived from the previous _code plus the single symbol or deletion,
            // not from the text argument.
            _code = GiftCertificatesModule
                .Instance
                .FormatCodeWithPattern(_code, symbol, delete);

            UpdateCodeInTextView();
        }
    }
}
