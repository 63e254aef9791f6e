using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Utils.i18n;
using TorriDor.Modules.DigitalOrdering.Tasks;

namespace TorriDor.Modules.DigitalOrdering
{
	/// <summary>
	/// Зона процесса цифрового заказа (точка продаж или район доставки) с настройками из "defaultSettings"/"customSettings":
	/// часы работы, часы пик, время исполнения, налог, чаевые, способы оплаты
	/// </summary>
	[Serializable, DataContract]
	public abstract class BaseDOZone
	{
		/// <summary>
		/// Picker step in minutes for a zone built without settings.
		/// </summary>
		private const int DefaultTimePickerInterval = 30;

		[DataMember] public int Id { get; set; }

		[DataMember] public List<WorkingDay> WorkingDays { get; set; }

		[DataMember] public List<Tuple<string, PeakInterval>> PeakHours { get; set; }

		/// <summary> Шаг выбора времени, минуты </summary>
		[DataMember] public int TimePickerInterval { get; set; }

		/// <summary> Сколько дней вперёд можно выбрать для заказа </summary>
		[DataMember] public int MaximumDaysForOrder { get; set; }

		[DataMember] public int DefaultTip { get; set; }

		[DataMember] public List<int> Tips { get; set; }

		/// <summary> Через сколько минут после открытия принимаются заказы </summary>
		[DataMember] public int DelayAfterOpening { get; set; }

		/// <summary> За сколько минут до закрытия заказы больше не принимаются </summary>
		[DataMember] public int StopBeforeClosing { get; set; }

		/// <summary> Время исполнения заказа вне часов пик, минуты </summary>
		[DataMember] public int DefaultExecutionTime { get; set; }

		[DataMember] public decimal Tax { get; set; }

		[DataMember] public decimal MinimalOrderSum { get; set; }

		[DataMember] public List<PaymentMethod.Types> PaymentTypes { get; set; }

		[DataMember] public bool EnableOrderWhileNotWorking { get; set; }

		/// <summary>
		/// daysCount becomes MaximumDaysForOrder. Day names are upper-case DayOfWeek names such as
		/// "MONDAY".
		/// </summary>
		protected BaseDOZone(int daysCount)
		{
			MaximumDaysForOrder = daysCount;
			TimePickerInterval = DefaultTimePickerInterval;
			// без "workingHours" зона работает круглосуточно
			WorkingDays = Enum.GetValues(typeof(DayOfWeek)).Cast<DayOfWeek>()
				.Select(day => new WorkingDay { DayStr = day.ToString().ToUpperInvariant(), Intervals = { new WorkingDayInterval { FromStr = "00:00", Duration = 24 * 60 } } })
				.ToList();
			PeakHours = new List<Tuple<string, PeakInterval>>();
			Tips = new List<int>();
			PaymentTypes = new List<PaymentMethod.Types>();
		}

		/// <summary>
		/// source must be non-null. WorkingDays get new day objects without peak intervals, so
		/// peaks are rebuilt from PeakHours at the end.
		/// </summary>
		protected BaseDOZone(BaseDOZone source) : this(source.MaximumDaysForOrder)
		{
			TimePickerInterval = source.TimePickerInterval;
			DefaultTip = source.DefaultTip;
			Tips = new List<int>(source.Tips ?? new List<int>());
			DelayAfterOpening = source.DelayAfterOpening;
			StopBeforeClosing = source.StopBeforeClosing;
			DefaultExecutionTime = source.DefaultExecutionTime;
			Tax = source.Tax;
			MinimalOrderSum = source.MinimalOrderSum;
			PaymentTypes = new List<PaymentMethod.Types>(source.PaymentTypes ?? new List<PaymentMethod.Types>());
			EnableOrderWhileNotWorking = source.EnableOrderWhileNotWorking;
			PeakHours = new List<Tuple<string, PeakInterval>>(source.PeakHours ?? new List<Tuple<string, PeakInterval>>());
			WorkingDays = (source.WorkingDays ?? new List<WorkingDay>())
				.Select(day => new WorkingDay { DayStr = day.DayStr, Intervals = day.Intervals }).ToList();
			SetupPeakIntervals(PeakHours);
		}

		/// <summary>
		/// Раскладывает часы пик по рабочим дням (по названию дня)
		/// </summary>
		public void SetupPeakIntervals(List<Tuple<string, PeakInterval>> peakHours)
		{
			// Each day's peak list is replaced. Peaks whose day name matches no working day are
			// dropped, and a null list clears every day's peaks.
			if (WorkingDays == null)
				return;
			foreach (var workingDay in WorkingDays)
			{
				workingDay.PeakIntervals = (peakHours ?? new List<Tuple<string, PeakInterval>>())
					.Where(peak => WorkingDay.ParseDay(peak.Item1) == workingDay.Day)
					.Select(peak => peak.Item2).ToList();
			}
		}

		public bool HasWorkingDays()
		{
			return WorkingDays != null && WorkingDays.Count > 0;
		}

		public WorkingDay GetWorkingDay(DayOfWeek day)
		{
			return WorkingDays?.FirstOrDefault(arg => arg.Day == day);
		}

		/// <summary>
		/// Работает ли зона сейчас (с учётом задержки после открытия и остановки перед закрытием).
		/// Зона без часов работы работает всегда
		/// </summary>
		public bool IsWorkingNow()
		{
			if (!HasWorkingDays())
				return true;
			return GetTimeToClose(LpDateTime.PartnerNow) != null;
		}

		/// <summary>
		/// Сколько осталось до конца текущего интервала работы, null - если сейчас не работает
		/// </summary>
		public TimeSpan? GetTimeToClose(DateTime now)
		{
			// Bounds are inclusive and narrowed by DelayAfterOpening and StopBeforeClosing:
			// 09:00–18:00 with 15 and 30 accepts 09:15–17:30.
			var today = GetWorkingDay(now.DayOfWeek);
			if (today != null)
			{
				foreach (var interval in today.Intervals)
				{
					var from = interval.From + TimeSpan.FromMinutes(DelayAfterOpening);
					var to = interval.To - TimeSpan.FromMinutes(StopBeforeClosing);
					if (now.TimeOfDay >= from && now.TimeOfDay <= to)
						return to - now.TimeOfDay;
				}
			}
			// интервал вчерашнего дня, который заканчивается после полуночи
			var yesterday = GetWorkingDay(now.AddDays(-1).DayOfWeek);
			if (yesterday != null)
			{
				// Now is counted from yesterday's start so it can be compared with To values past
				// 24 hours. With To 26:00 and StopBeforeClosing 15, at 01:00 (25:00) 45 minutes
				// remain. The opening delay is not applied here.
				var timeFromYesterday = now.TimeOfDay + TimeSpan.FromDays(1);
				foreach (var interval in yesterday.Intervals.Where(arg => arg.To > TimeSpan.FromDays(1)))
				{
					var to = interval.To - TimeSpan.FromMinutes(StopBeforeClosing);
					if (timeFromYesterday <= to)
						return to - timeFromYesterday;
				}
			}
			return null;
		}

		public bool IsOrderingAvailable()
		{
			return IsWorkingNow() || EnableOrderWhileNotWorking;
		}

		/// <summary>
		/// Время исполнения заказа в данный момент: из часов пик, если сейчас час пик, иначе по умолчанию
		/// </summary>
		public int GetExecutionTime(DateTime now)
		{
			var day = GetWorkingDay(now.DayOfWeek);
			// Uses the first peak containing now, with inclusive bounds.
			var peak = day?.PeakIntervals?.FirstOrDefault(arg => now.TimeOfDay >= arg.From && now.TimeOfDay <= arg.To);
			return peak != null ? peak.ExecutionTime : DefaultExecutionTime;
		}

		/// <summary>
		/// Дни, на которые можно сделать заказ: ключ - текст для выбора даты, значение - дата.
		/// selectedKey - ближайший день, на который заказ ещё возможен
		/// </summary>
		public Dictionary<string, DateTime> GetDateControlValues(out string selectedKey)
		{
			var result = new Dictionary<string, DateTime>();
			var now = LpDateTime.PartnerNow;
			// A zero or negative MaximumDaysForOrder counts as 1.
			var daysCount = Math.Max(1, MaximumDaysForOrder);

			// Scans daysCount days and goes up to 7 days further only while nothing has been
			// found. With 3 days that are all closed, it checks up to 10 days.
			for (int i = 0; i < daysCount + 7 && (i < daysCount || result.Count == 0); i++)
			{
				var date = now.Date.AddDays(i);
				if (HasWorkingDays())
				{
					var workingDay = GetWorkingDay(date.DayOfWeek);
					if (workingDay == null)
						continue;
					// Today is skipped once past closing, unless now is still inside yesterday's
					// interval that runs past midnight.
					if (i == 0 && now.TimeOfDay > workingDay.To(this) && GetTimeToClose(now) == null)
						continue;
				}
				result[GetDateKey(date, i)] = date;
			}

			// If nothing is open in the scanned range, today is offered anyway.
			if (result.Count == 0)
			{
				result[GetDateKey(now.Date, 0)] = now.Date;
			}
			// The first added key is the nearest available day.
			selectedKey = result.Keys.First();
			return result;
		}

		private static string GetDateKey(DateTime date, int daysFromToday)
		{
			switch (daysFromToday)
			{
				case 0:
					return I18N.TODAY;
				case 1:
					return I18N.TOMORROW;
				default:
					return date.ToString("ddd, MMM d", CultureInfo.CurrentCulture);
			}
		}

		/// <summary>
		/// Самое раннее время заказа на выбранный день: открытие (с задержкой), а сегодня - не раньше чем сейчас плюс время исполнения
		/// </summary>
		public TimeSpan GetDeliveryTimeMin(string datePickerValue)
		{
			string selectedKey;
			var dates = GetDateControlValues(out selectedKey);
			// A null or unknown key falls back to the nearest available date.
			var date = datePickerValue != null && dates.ContainsKey(datePickerValue) ? dates[datePickerValue] : dates[selectedKey];
			var workingDay = GetWorkingDay(date.DayOfWeek);
			// With no working day for the date, the minimum is midnight.
			var min = workingDay != null ? workingDay.From(this) : TimeSpan.Zero;

			var now = LpDateTime.PartnerNow;
			if (date.Date == now.Date)
			{
				var earliest = now.TimeOfDay + TimeSpan.FromMinutes(GetExecutionTime(now));
				if (earliest > min)
					min = earliest;
			}
			return min;
		}
	}
}
