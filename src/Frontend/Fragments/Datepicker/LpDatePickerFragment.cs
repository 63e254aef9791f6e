/*
 * Date dialog around a platform DatePicker, with every limit passed in through the fragment
 * arguments. Months go in and come out 1-based, while the picker counts them from 0. The chosen
 * date is raised through ValueSet only when OK is pressed; Cancel just closes the dialog. A
 * MaxYear of 0 or less leaves the picker without an upper limit.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using BackendLibrary.Utils.i18n;
using Utils;

namespace Frontend.Fragments.Datepicker
{
    /// <summary>
    /// Date selection dialog of the forms: initial date, optional max date (-1 = none), min year
    /// </summary>
    public class LpDatePickerFragment : SafeDialogFragment
    {
        private const string InitYear = "InitYear";
        private const string InitMonth = "InitMonth";
        private const string InitDay = "InitDay";
        private const string MaxYear = "MaxYear";
        private const string MaxMonth = "MaxMonth";
        private const string MaxDay = "MaxDay";
        private const string MinYear = "MinYear";
        private const string CalendarViewShown = "CalendarViewShown";

        public event EventHandler<DateTime> ValueSet;

        public static LpDatePickerFragment NewInstance(int initYear, int initMonth, int initDay, int maxYear, int maxMonth, int maxDay, int minYear, bool calendarViewShown)
        {
            var fragment = new LpDatePickerFragment();
            var args = new Bundle();
            args.PutInt(InitYear, initYear);
            args.PutInt(InitMonth, initMonth);
            args.PutInt(InitDay, initDay);
            args.PutInt(MaxYear, maxYear);
            args.PutInt(MaxMonth, maxMonth);
            args.PutInt(MaxDay, maxDay);
            args.PutInt(MinYear, minYear);
            args.PutBoolean(CalendarViewShown, calendarViewShown);
            fragment.Arguments = args;
            return fragment;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var builder = new Android.Support.V7.App.AlertDialog.Builder(Activity, Resource.Style.RoundedDialog);
            var datePicker = new DatePicker(builder.Context);
            datePicker.CalendarViewShown = Arguments.GetBoolean(CalendarViewShown);
            // The earliest selectable date is always January 1 of MinYear.
            datePicker.MinDate = ToJavaMillis(new DateTime(Arguments.GetInt(MinYear), 1, 1));
            if (Arguments.GetInt(MaxYear) > 0)
            {
                // MaxMonth goes to DateTime unchanged, so it is 1-based here, unlike the month
                // given to UpdateDate below.
                datePicker.MaxDate = ToJavaMillis(new DateTime(Arguments.GetInt(MaxYear), Arguments.GetInt(MaxMonth), Arguments.GetInt(MaxDay)));
            }
            // DatePicker months are 0-based
            datePicker.UpdateDate(Arguments.GetInt(InitYear), Arguments.GetInt(InitMonth) - 1, Arguments.GetInt(InitDay));

            builder.SetView(datePicker)
                .SetPositiveButton(I18N.OK, (EventHandler<DialogClickEventArgs>)null)
                .SetNegativeButton(I18N.CANCEL, (EventHandler<DialogClickEventArgs>)null);
            var dialog = builder.Create();
            // The buttons are looked up once the dialog is shown, when they exist. OK and Cancel
            // get their click handlers there, and each handler dismisses the dialog itself.
            dialog.ShowEvent += (sender, args) =>
            {
                dialog.GetButton((int)DialogButtonType.Positive).Click += (o, eventArgs) =>
                {
                    // Example: picker month 0 becomes month 1 of the DateTime, which matches the
                    // 1-based init values.
                    ValueSet?.Invoke(this, new DateTime(datePicker.Year, datePicker.Month + 1, datePicker.DayOfMonth));
                    Dismiss();
                };
                dialog.GetButton((int)DialogButtonType.Negative).Click += (o, eventArgs) => Dismiss();
            };
            return dialog;
        }

        private static long ToJavaMillis(DateTime date)
        {
            // Converts to milliseconds since the 1970 epoch, the unit of the picker's limits; one
            // day after the epoch gives 86400000.
            return (long)(date - new DateTime(1970, 1, 1)).TotalMilliseconds;
        }
    }
}
