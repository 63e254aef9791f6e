/*
 * A text-input form field that works as a date picker. The EditText takes no typed input; focusing
 * or tapping it opens LpDatePickerFragment, and the picked date is written back as text in the
 * current display format. The dialog's starting date is the displayed text if it parses, else the
 * stored answer in server format, else 1 January 1950 for birthday fields, else today. GetAnswer
 * re-parses the displayed text and returns it as dd.MM.yyyy, or an empty string if it does not
 * parse.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Text;
using Android.Util;
using Android.Views;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using Frontend.Fragments.Datepicker;
using Frontend.Utils.Androidextensions;
using TorriDor.Utils;

namespace Modules.NativeForms
{
    public class FormInputDatePicker : FormTextInput
    {
        /// <summary>
        /// For non-birthday fields, the picker's max date is today moved forward by this many
        /// years.
        /// </summary>
        private const int AdditionalYearsForMaxDate = 20;

        /// <summary>
        /// Both the focus handler and the click handler call EditTextOnClick, so this preventer
        /// decides whether a given call actually shows the fragment.
        /// </summary>
        private readonly MultiplyActionPreventer _doubleClickPreventer = new MultiplyActionPreventer(2000);

        protected FormInputDatePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Constructors
        public FormInputDatePicker(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            
        }

        public FormInputDatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            
        }

        public FormInputDatePicker(Context context) : base(context)
        {
            
        }

        public FormInputDatePicker(Context context, Field field) : base(context, field)
        {
            
        }
        
        // Methods

        private bool IsBirthdate()
        {
            // True only for a QuestionField whose MetaData is Birthday; any other Field type gives
            // false.
            return (Field as QuestionField)?.MetaData == QuestionFieldMeta.Birthday;
        }
        
        /// <summary>
        /// The argument is ignored. The text comes from the field's stored answer in server date
        /// format, and nothing changes if that answer does not parse.
        /// </summary>
        public override void SetText(string s)
        {
            DateTime dateTime;
            if (LpDateTime.ParseFromServerDateFormat(Field.EnteredAnswer.ToString(), out dateTime))
            {
                DateTimeToEditText(dateTime);
            }
        }

        protected override void Init(Context context)
        {
            base.Init(context);

            // Calendar control
            EditText.SetCursorVisible(false);
            // Together with the hidden cursor and the cleared key listener, this stops keyboard
            // editing, so the text changes only through DateTimeToEditText.
            EditText.SetRawInputType(InputTypes.Null);
            // Gaining focus also opens the picker, so focus moved here from the field above opens
            // the dialog without a tap. The soft keyboard is hidden in case it was still open.
            EditText.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    EditTextOnClick(null, null);
                    this.HideSoftKeyboard();
                }
            };
            EditText.Click += EditTextOnClick;
            EditText.SetOnKeyListener(null);
        }

        public override EnteredAnswer GetAnswer()
        {
            DateTime dateTime;
            // A parsed date becomes two-digit day, two-digit month and four-digit year, joined by
            // dots. Empty or unparsable text gives "".
            string value = ParseDateFromTextView(out dateTime) ? dateTime.ToString("dd.MM.yyyy") : "";

            return new EnteredAnswer(Field, value);
        }

        private void EditTextOnClick(object o, EventArgs eventArgs)
        {
            DateTime nowDate = LpDateTime.Now;

            int initYear = nowDate.Year;
            int initMonth = nowDate.Month;
            int initDay = nowDate.Day;

            DateTime dateTime;
            // The second parse runs only when the displayed text fails to parse, and only when a
            // stored answer exists.
            if (ParseDateFromTextView(out dateTime) || (Field.EnteredAnswer != null && LpDateTime.ParseFromServerDateFormat(Field.EnteredAnswer.ToString(), out dateTime)))
            {
                initYear = dateTime.Year;
                initMonth = dateTime.Month;
                initDay = dateTime.Day;
            }
            else if (IsBirthdate())
            {
                initYear = 1950;
                initMonth = 1;
                initDay = 1;
            }

            LpDatePickerFragment fragment;
            if (IsBirthdate())
            {
                // Birthday fields pass -1 for the three max-date parts instead of a computed max
                // date. Both branches pass 1930 and false as the last two arguments.
                fragment = LpDatePickerFragment.NewInstance(initYear, initMonth, initDay, -1, -1, -1, 1930, false);
            }
            else
            {
                // The max date is today plus AdditionalYearsForMaxDate years.
                DateTime maxDate = nowDate.AddYears(AdditionalYearsForMaxDate);
                fragment = LpDatePickerFragment.NewInstance(initYear, initMonth, initDay, maxDate.Year, maxDate.Month,
                    maxDate.Day, 1930, false);
            }

            // After a pick, focus moves to the next view below. If that view is another picker
            // field, its own focus handler then opens its dialog.
            fragment.ValueSet += (picker, pickedDate) =>
            {
                DateTimeToEditText(pickedDate);

                View nextView = this.FocusSearch(FocusSearchDirection.Down);
                nextView?.RequestFocus();
            };

            // The fragment is built on every call, but it is shown only when the preventer allows
            // it.
            if (_doubleClickPreventer.CanUse())
            {
                fragment.ShowFragment(Context as AppCompatActivity);
            }
        }

        private void DateTimeToEditText(DateTime dateTime)
        {
            SetTextWithoutAnimation(LpDateTime.DateToStringCurrentFormat(dateTime));
        }

        private bool ParseDateFromTextView(out DateTime dateTime)
        {
            return LpDateTime.ParseFromCurrentDateFormat(EditText.Text, out dateTime);
        }
    }
}
