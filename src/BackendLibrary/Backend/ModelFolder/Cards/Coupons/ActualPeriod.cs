/*
 * Models when a coupon is available. ActualPeriod holds only a PeriodType tag, and each subclass
 * sets that tag through the base constructor. PeriodInterval stores a begin and an end in
 * milliseconds and checks the partner's current time against them. DaysOfWeekInterval stores the
 * same pair under the DaysOfWeek tag. PeriodDay parses a weekday abbreviation and two hour:minute
 * strings into a DayOfWeek and two TimeSpans.
 */
using System;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.ModelFolder.Cards.Coupons
{
  // This abstract class represents the period of availability for the coupon.
  [DataContract]
  [Serializable]
  public abstract class ActualPeriod
  {
    /* Common fields */
    [DataMember]
    public PeriodType PeriodType { get; set; }

    protected ActualPeriod(PeriodType periodType)
    {
      PeriodType = periodType;
    }
  }
  
  [DataContract]
  [Serializable]
  public class PeriodInterval : ActualPeriod
  {
    [DataMember] public long BeginTimestamp { get; set; }

    [DataMember] public long EndTimestamp { get; set; }

    public PeriodInterval(long beginTimestamp, long endTimestamp) : base(PeriodType.Interval)
    {
      BeginTimestamp = beginTimestamp;
      EndTimestamp = endTimestamp;
    }

    /// <summary>
    /// Both bounds are inclusive. With Begin 1000 and End 2000, a now of exactly 2000 still returns
    /// true and 999 returns false.
    /// </summary>
    public bool IsIntervalAvailableOffer()
    {
      long now = LpDateTime.DateTimeTotalMillis(LpDateTime.PartnerNow);
      return now >= BeginTimestamp && now <= EndTimestamp;
    }

    /// <summary>
    /// Checks only the end bound, so a period that has not begun yet still counts as available.
    /// With End 2000, any now up to 2000 returns true.
    /// </summary>
    public bool IsIntervalAvailablePresent()
    {
      return LpDateTime.DateTimeTotalMillis(LpDateTime.PartnerNow) <= EndTimestamp;
    }
  }

  [DataContract]
  [Serializable]
  public class DaysOfWeekInterval : ActualPeriod
  {
    /*Concrete fields*/
    [DataMember] public long BeginTimestamp { get; set; }

    [DataMember] public long EndTimestamp { get; set; }

    public DaysOfWeekInterval(long beginTimestamp, long endTimestamp) : base(PeriodType.DaysOfWeek)
    {
      BeginTimestamp = beginTimestamp;
      EndTimestamp = endTimestamp;
    }
  }

  [DataContract]
  [Serializable]
  public class PeriodDay
  {
    [DataMember] public DayOfWeek Day;

    [DataMember] public TimeSpan TimeFrom;

    [DataMember] public TimeSpan TimeTo;

    public PeriodDay(string day, string timeFrom, string timeTo)
    {
      // Only these lowercase three-letter abbreviations match. Any other day string leaves Day at
      // its default value, DayOfWeek.Sunday.
      switch (day)
      {
        case "mon":
          Day = DayOfWeek.Monday;
          break;
        case "tue":
          Day = DayOfWeek.Tuesday;
          break;
        case "wed":
          Day = DayOfWeek.Wednesday;
          break;
        case "thu":
          Day = DayOfWeek.Thursday;
          break;
        case "fri":
          Day = DayOfWeek.Friday;
          break;
        case "sat":
          Day = DayOfWeek.Saturday;
          break;
        case "sun":
          Day = DayOfWeek.Sunday;
          break;
      }

      //string to TimeSpan conversion
      int hourFrom = Convert.ToInt32(timeFrom.Split(':')[0]);
      int hourTo = Convert.ToInt32(timeTo.Split(':')[0]);
      int minFrom = Convert.ToInt32(timeFrom.Split(':')[1]);
      int minTo = Convert.ToInt32(timeTo.Split(':')[1]);
      // A time such as "9:05" yields TimeSpan 09:05:00, with seconds always zero. A string without
      // a colon throws IndexOutOfRangeException at the Split index, and non-digit parts throw
      // FormatException.
      TimeFrom = new TimeSpan(hourFrom, minFrom, 0);
      TimeTo = new TimeSpan(hourTo, minTo, 0);
    }
  }
}
