/*
 * A text-input form field that works as a time picker. The EditText takes no typed input, and
 * focusing or tapping it opens AdvancedTimePickerFragment. _currentTime holds the chosen time and
 * is what GetAnswer reports; the displayed text is only its formatted copy. SetText loads the
 * stored answer in server time format. A time of exactly zero ticks (midnight) counts as no value
 * everywhere.
 */
using System;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary.Backend.ModelFolder.Questions;
using Frontend.Fragments;
using Frontend.Utils.Androidextensions;

namespace Modules.NativeForms
{
    public class FormInputTimePicker : FormTextInput
    {
        /// <summary>
        /// Read once in Init and passed to the picker, so a later change to LpDateTime.IsAmPm does
        /// not reach this instance.
        /// </summary>
        private bool _isAmPm;

        /// <summary>
        /// These two overrides only delegate to base, so _currentTime is not part of the saved view
        /// state.
        /// </summary>
        protected override void OnRestoreInstanceState(Android.OS.IParcelable state)
        {
            base.OnRestoreInstanceState(state);
        }

        protected override Android.OS.IParcelable OnSaveInstanceState()
        {
            return base.OnSaveInstanceState();
        }

        /// <summary>
        /// Zero means "no time chosen". A picked 00:00 also has zero ticks, so GetAnswer returns ""
        /// for it and the next open starts at the current time.
        /// </summary>
        private TimeSpan _currentTime = TimeSpan.Zero;

        protected FormInputTimePicker(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // Constructors
        public FormInputTimePicker(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public FormInputTimePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public FormInputTimePicker(Context context, Field field) : base(context, field)
        {
        }

        // Methods
        protected override void Init(Context context)
        {
            base.Init(context);

            _isAmPm = LpDateTime.IsAmPm;

            // Calendar control
            EditText.SetCursorVisible(false);
            EditText.InputType = InputTypes.Null;
            EditText.FocusChange += (sender, args) =>
            {
                if (args.HasFocus)
                {
                    EditTextOnClick(null, null);
                }
            };
            EditText.Click += EditTextOnClick;

            EditText.SetOnKeyListener(null);
        }

        private void EditTextOnClick(object sender, EventArgs eventArgs)
        {
            int initHour;
            int initMinute;
            // A stored 14:30 opens the picker at 14:30; without a stored time, the picker opens at
            // the current hour and minute.
            if (_currentTime.Ticks != 0)
            {
                initHour = _currentTime.Hours;
                initMinute = _currentTime.Minutes;
            }
            else
            {
                DateTime currDateTime = LpDateTime.Now;
                initHour = currDateTime.Hour;
                initMinute = currDateTime.Minute;
            }

            var fragment = AdvancedTimePickerFragment.NewInstance(initHour, initMinute, _isAmPm, 0, 0, 23, 59);
            // After a pick, focus moves to the next view below, which opens that field's picker if
            // it is another picker field.
            fragment.ValueSet += (picker, valueSetArgs) =>
            {
                SetTimeSpan(valueSetArgs.TimeSpanSet);

                View nextView = this.FocusSearch(FocusSearchDirection.Down);
                if (nextView != null)
                {
                    nextView.RequestFocus();
                }
            };
            fragment.ShowFragment();
        }


        /// <summary>
        /// The argument is ignored. If the stored answer does not parse, _currentTime is reset to
        /// zero, but the displayed text is left as it was.
        /// </summary>
        public override void SetText(string s)
        {
            TimeSpan timeSpan;
            if (LpDateTime.ParseFromServerTimeFormat(Field.EnteredAnswer.ToString(), out timeSpan))
            {
                SetTimeSpan(timeSpan);
            }
            else
            {
                _currentTime = TimeSpan.Zero;
            }
        }

        /// <summary>
        /// The display text and _currentTime are always updated together here, which keeps
        /// GetAnswer consistent with what the user sees.
        /// </summary>
        private void SetTimeSpan(TimeSpan timeSpan)
        {
            string value = LpDateTime.TimeToStringCurrentFormat(timeSpan);
            SetTextWithoutAnimation(value);
            _currentTime = timeSpan;
        }

        public override EnteredAnswer GetAnswer()
        {
            // A non-zero time is sent in server format; zero sends "".
            string value = _currentTime.Ticks != 0 ? LpDateTime.TimeToStringServerFormat(_currentTime) : "";

            return new EnteredAnswer(Field, value);
        }
    }
}
