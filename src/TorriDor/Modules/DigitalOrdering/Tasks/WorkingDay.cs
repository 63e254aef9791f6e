using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace TorriDor.Modules.DigitalOrdering.Tasks
{
	/// <summary>
	/// Рабочий день зоны: день недели ("MONDAY" ... "SUNDAY", достаточно первых букв) и интервалы работы
	/// </summary>
	[Serializable, DataContract]
	public class WorkingDay
	{
		/// <summary>
		/// Matched as a case-insensitive prefix of the English DayOfWeek names, e.g. "mo" or
		/// "Tues". Blank or one-letter values give null.
		/// </summary>
		[DataMember] public string DayStr { get; set; }

		[DataMember] public List<WorkingDayInterval> Intervals { get; set; }

		[DataMember] public IList<PeakInterval> PeakIntervals { get; set; }

		public WorkingDay()
		{
			Intervals = new List<WorkingDayInterval>();
			PeakIntervals = new List<PeakInterval>();
		}

		public DayOfWeek? Day => ParseDay(DayStr);

		public static DayOfWeek? ParseDay(string dayStr)
		{
			if (string.IsNullOrWhiteSpace(dayStr) || dayStr.Trim().Length < 2)
				return null;
			var day = dayStr.Trim();
			// The two-letter minimum keeps prefixes unambiguous: "Tu"/"Th" and "Sa"/"Su" each pick
			// a single day.
			foreach (DayOfWeek dayOfWeek in Enum.GetValues(typeof(DayOfWeek)))
			{
				if (dayOfWeek.ToString().StartsWith(day, StringComparison.OrdinalIgnoreCase))
					return dayOfWeek;
			}
			return null;
		}

		/// <summary> Начало приёма заказов: открытие плюс задержка после открытия </summary>
		public TimeSpan From(BaseDOZone zone)
		{
			// With no intervals, the whole day is open: From is midnight and To is 24 hours.
			if (Intervals.Count == 0)
				return TimeSpan.Zero;
			// Takes the earliest start across all intervals, ignoring gaps between them. Example:
			// opening at 09:00 with DelayAfterOpening 30 gives 09:30.
			return Intervals.Min(arg => arg.From) + TimeSpan.FromMinutes(zone.DelayAfterOpening);
		}

		/// <summary> Конец приёма заказов: закрытие минус остановка перед закрытием </summary>
		public TimeSpan To(BaseDOZone zone)
		{
			if (Intervals.Count == 0)
				return TimeSpan.FromDays(1);
			// Takes the latest end. Example: start 10:00 with Duration 720 ends at 22:00, and
			// StopBeforeClosing 15 gives 21:45.
			return Intervals.Max(arg => arg.To) - TimeSpan.FromMinutes(zone.StopBeforeClosing);
		}
	}

	/// <summary> Интервал работы: начало "HH:mm" и длительность в минутах </summary>
	[Serializable, DataContract]
	public class WorkingDayInterval
	{
		[DataMember] public string FromStr { get; set; }

		[DataMember] public int Duration { get; set; }

		public TimeSpan From => TimeSpan.Parse(FromStr.Trim(), CultureInfo.InvariantCulture);

		public TimeSpan To => From + TimeSpan.FromMinutes(Duration);
	}
}
