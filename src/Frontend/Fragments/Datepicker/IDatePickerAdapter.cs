/*
 * Converts adapter positions to calendar indexes and back; the reverse lookup also takes
 * nearAboveAdapterPosition.
 */
using Android.OS;
using Android.Runtime;

namespace Frontend.Fragments.Datepicker
{
    public interface IDatePickerAdapter
    {
        int GetCalendarIndex(int adapterPosition);

        int GetAdapterPosition(int calendarIndex, int nearAboveAdapterPosition);
    }
}
