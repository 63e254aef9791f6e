/*
 * Runs an on-screen numeric keypad inside a dialog fragment; arguments decide whether the dot and
 * accept keys show and whether the text shrinks when it grows long. Every digit, dot and delete
 * key goes through OnClick. OnClick builds the next text from the current one and passes it to the
 * subclass's TextChanged, together with the typed symbol and a delete flag. The accept key hands
 * the shown text to OnClickInputButton. OnClick only resizes InputView and never writes its text,
 * so the subclass decides what is displayed.
 */
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BackendLibrary;
using Frontend.Utils.Androidextensions;
using TorriDor;
using Utils;

namespace Frontend.Activities
{
	public abstract class LpKeyboardFragment : SafeDialogFragment, View.IOnClickListener
	{
		public const string FragmentTag = "LpKeyboardFragment";

		public const string LpKeyboardActivityDot = "SUM_INPUT_ACTIVITY_DOT";

		public const string LpKeyboardInputButton = "LP_KEYBOARD_INPUT_BUTTON";

		public const string LpKeyboardVariableTextSize = "LP_KEYBOARD_VARIABLE_TEXT_SIZE";

		protected TextView InputView;

		private View _buttonInput;

		protected bool IsDotEnabled;

		protected bool InputButtonVisible = true;

		protected bool VariableTextSize = true;

	    /// <summary>
	    /// Shown at start and treated as the empty value: a digit typed onto it replaces it, and
	    /// deleting the last character brings it back.
	    /// </summary>
	    protected string DefaultValueNum = "0";

        const string CustomDelimiter = ".";

        /// <summary>
        /// Limit checked against the length before a key press; at or above it, digits and the dot
        /// are ignored, but delete still works.
        /// </summary>
        protected int MaxLength = 12;

        /// <summary>
        /// When VariableTextSize is on, text longer than this switches to the small text size.
        /// </summary>
        protected int EdgeLength = 7;

	    /// <summary>
	    /// Maps each digit key's view id to its symbol; used both to attach listeners and to look
	    /// up the pressed digit in OnClick.
	    /// </summary>
	    readonly Dictionary<int, string> _buttonsKeys = new Dictionary<int, string>() {
            {Resource.Id.small_keyboard_number_1, "1"},
            {Resource.Id.small_keyboard_number_2, "2"},
            {Resource.Id.small_keyboard_number_3, "3"},
            {Resource.Id.small_keyboard_number_4, "4"},
            {Resource.Id.small_keyboard_number_5, "5"},
            {Resource.Id.small_keyboard_number_6, "6"},
            {Resource.Id.small_keyboard_number_7, "7"},
            {Resource.Id.small_keyboard_number_8, "8"},
            {Resource.Id.small_keyboard_number_9, "9"},
            {Resource.Id.small_keyboard_number_0, "0"}
        };


	    public override void OnCreate(Bundle bundle)
	    {
		    base.OnCreate(bundle);

		    // Without arguments the field defaults stay: dot hidden, accept button visible,
		    // variable text size on.
		    if (Arguments != null) {
				IsDotEnabled = Arguments.GetBoolean(LpKeyboardActivityDot, false);

				InputButtonVisible = Arguments.GetBoolean(LpKeyboardInputButton, true);

				VariableTextSize = Arguments.GetBoolean(LpKeyboardVariableTextSize, true);
			}
	    }

	    public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var root = (ViewGroup) inflater.Inflate(this.GetLayoutRes(), null);

			InputView = (TextView) root.FindViewById(Resource.Id.number_input_line_edit);
			InputView.Text = DefaultValueNum;

			var currencyView = (TextView) root.FindViewById(Resource.Id.keyboard_big_view_currency);
			// The currency label is optional in the layout, so the symbol is set only when that
			// view exists.
			if (currencyView != null) {
				currencyView.Text = LpBackend.Instance.CurrencyString;
			}

			var storno = root.FindViewById<TextView>(Resource.Id.small_keyboard_button_storno);
			storno.SetIconFontSymbol("S");

			var dot = root.FindViewById<TextView>(Resource.Id.small_keyboard_number_dot);
			dot.Visibility = IsDotEnabled ? ViewStates.Visible : ViewStates.Invisible;
			dot.Text = CustomDelimiter;

			this.InitiateButtons(root);

			this._buttonInput = root.FindViewById(Resource.Id.small_keyboard_number_accept);
            this._buttonInput.Visibility = InputButtonVisible ? ViewStates.Visible : ViewStates.Invisible;

			this._buttonInput.Click += (sender, args) => this.OnClickInputButton(this.InputView.Text);

			return root;
		}


		private void InitiateButtons(ViewGroup rootView)
		{
			rootView.FindViewById<Button>(Resource.Id.small_keyboard_number_dot).SetOnClickListener(this);

			rootView.FindViewById<Button>(Resource.Id.small_keyboard_button_storno).SetOnClickListener(this);

		    foreach (int key in _buttonsKeys.Keys)
		    {
                rootView.FindViewById<Button>(key).SetOnClickListener(this);
            }

		}


	    /// <summary>
	    /// Source text for the next edit; a subclass can override it to edit something other than
	    /// what InputView shows.
	    /// </summary>
	    public virtual string TextForChanged()
	    {
	        return InputView.Text;
	    }

		public void OnClick(View v)
		{
		    string txtWork = TextForChanged();

		    // Measured before any edit, so the MaxLength check below sees the length the user saw.
		    int txtLength = txtWork.Length;

		    bool isDeleting = false;

			if (v.Id == Resource.Id.small_keyboard_button_storno) {
				isDeleting = true;
				// Example: "123" becomes "12"; a single character such as "5" becomes
				// DefaultValueNum; an empty text stays empty.
				if (txtLength > 1) {
					txtWork = txtWork.Substring(0, txtLength - 1);
				}
				else if (txtLength > 0) {
					txtWork = DefaultValueNum;
				}
			}

			string symbolClicked = "";
			if (txtLength < MaxLength) {
				if (v.Id == Resource.Id.small_keyboard_number_dot) {
					// Only one delimiter is allowed: "12" becomes "12.", and a second dot press
					// leaves "12." as it is.
					if (!txtWork.Contains(CustomDelimiter)) {
						txtWork = txtWork + CustomDelimiter;
					}
				}

			    if (_buttonsKeys.ContainsKey(v.Id))
			    {
                    symbolClicked = _buttonsKeys[v.Id];
			        // Example: "0" plus 7 gives "7", not "07", while "12." plus 5 gives "12.5".
			        if (txtWork.Equals(DefaultValueNum))
			        {
			            txtWork = symbolClicked;
			        }
			        else
			        {
			            txtWork = txtWork + symbolClicked;
			        }
			    }
			}

			// With EdgeLength 7, "1234567" keeps the big size and "12345678" gets the small one.
			if (VariableTextSize)
				InputView.SetTextSize(
					Android.Util.ComplexUnitType.Px,
					txtWork.Length > EdgeLength
						? Resources.GetDimension(Resource.Dimension.big_keyboard_view_textsize_small)
						: Resources.GetDimension(Resource.Dimension.big_keyboard_view_textsize_big));

			// symbolClicked stays empty for dot and delete presses.
			this.TextChanged(txtWork, symbolClicked, isDeleting);
		}

        public override void OnCancel(IDialogInterface dialog)
        {
            // After the base cancel handling, the hosting activity is notified only if it
            // implements IFragmentDestroyListener.
            base.OnCancel(dialog);
            (Activity as IFragmentDestroyListener)?.FramgentFinishedByUser();
        }


        protected abstract void OnClickInputButton(string inputText);

		protected abstract int GetLayoutRes();

		protected abstract void TextChanged(string text, string symbol, bool delete);
	}
}
