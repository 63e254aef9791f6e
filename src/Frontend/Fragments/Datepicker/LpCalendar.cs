/*
 * Holds the day, month and year picked in a date picker whose upper limit is maxDate and whose
 * earliest year is minYear. The internal setters store a value and, only when it changed, raise
 * DateChanged with the current Day, Month and Year. The Year getter maps years at or past the
 * maximum year to the UndefinedYear sentinel when undefined years are enabled. The remaining
 * members give the picker its valid ranges and value lists.
 */
using System;
using System.Linq;

namespace Frontend.Fragments.Datepicker
{
    public class LpCalendar
    {
        public const int MinDefaultYear = 1930;
        public const int ImpossibleValue = -1;
        public const int UndefinedYear = -2;
        public const string UndefinedStringYear = "一";
        /// <summary>
        /// Public delegate field; it gets the Year getter's value, which can be UndefinedYear
        /// rather than the stored year.
        /// </summary>
        public Action<int, int, int> DateChanged;

        private int _month;
        private int _year;

        private readonly int _minYear;
        private readonly bool _enableUndefinedYear;
        private readonly DateTime _maxDateTime;

        private int _day;

        /// <summary>
        /// The arguments are stored as given, without range checks.
        /// </summary>
        public LpCalendar(int day, int month, int year, DateTime maxDate, int minYear, bool enableUndefinedYear)
        {
            _year = year;
            _minYear = minYear;
            _enableUndefinedYear = enableUndefinedYear;
            _maxDateTime = maxDate;
            _month = month;
            _day = day;
        }
        public int Day
        {
            get { return _day; }
            internal set
            {
                // Assigning an equal value returns early, so no event is raised.
                if (_day == value)
                {
                    return;
                }

                _day = value;
                DispatchUpdateDate();
            }
        }
        public int Month
        {
            get { return _month; }
            internal set
            {
                if (_month == value)
                {
                    return;
                }

                _month = value;
                DispatchUpdateDate();
            }
        }

        public int Year
        {
            get
            {
                // With max year Y and undefined years enabled, a stored year of Y reports
                // UndefinedYear (−2) while _year stays Y.
                if (_year >= _maxDateTime.Year && _enableUndefinedYear)
                {
                    return UndefinedYear;
                }

                return _year;
            }
            internal set
            {
                // Compares against the stored year, not the mapped value the getter returns.
                if (_year == value)
                {
                    return;
                }

                _year = value;
                DispatchUpdateDate();
            }
        }

        public int MinYear
        {
            get { return _minYear; }
        }

        public int MaxValidDay
        {
            get
            {
                // Example: a stored month 2 in a leap year gives 29; in the max date's own year
                // and month it gives the max day instead. DaysInMonth throws for months outside
                // 1–12 or years outside 1–9999.
                return _maxDateTime.Year == _year && _maxDateTime.Month == _month ? _maxDateTime.Day : DateTime.DaysInMonth(_year, _month);
            }
        }
        public int MinValidDay
        {
            get{return 1;}
        }
        
        public int MaxValidMonth
        {
            // Independent of the selected year; MonthValidate applies the cap only within the max
            // year.
            get { return _maxDateTime.Month; }
        }

        public int MinValidMonth
        {
            get {return 1;}
        }

        public bool EnableUndefinedYear { get { return _enableUndefinedYear; } }

        private void DispatchUpdateDate()
        {
            DateChanged?.Invoke(Day, Month, Year);
        }

        public bool DayValidate(int day)
        {
            // Checks only the upper bound.
            return day <= MaxValidDay;
        }

        public bool YearValidate(int year)
        {
            return true;
        }

        public bool MonthValidate(int month)
        {
            // Example: with max month 6 and _year equal to the max year, month 7 fails; in any
            // other year every month passes.
            return _maxDateTime.Year == _year ? month <= _maxDateTime.Month : true;
        }

        public int[] GetYears()
        {
            int maxItem = _maxDateTime.Year;
            // Inclusive range; minYear 1930 with max year Y yields 1930 through Y. A count below
            // zero throws.
            var years = Enumerable.Range(_minYear, maxItem-_minYear+1)
                .ToArray();
            return years;
        }

        public int[] GetDays()
        {
            // Always 1 through 31; callers use MaxValidDay or DayValidate to trim it.
            var days = Enumerable.Range(1, 31)
                .ToArray();
            return days;
        }
    }
}
