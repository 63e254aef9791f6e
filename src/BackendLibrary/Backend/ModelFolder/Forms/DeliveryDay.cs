using System;
using System.Linq;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.ModelFolder.Forms
{
    /// <summary>
    /// Интервал работы доставки в день недели (Menu.DeliveryWorkingHours, из sync-menu)
    /// </summary>
    [Serializable]
    [DataContract]
    public class DeliveryDay
    {
        [DataMember]
        public DayOfWeek Day { get; set; }

        [DataMember]
        public TimeSpan From { get; set; }

        [DataMember]
        public TimeSpan To { get; set; }

        public DeliveryDay(DayOfWeek day, TimeSpan from, TimeSpan to)
        {
            Day = day;
            From = from;
            To = to;
        }

        public bool Contains(DayOfWeek day, TimeSpan time)
        {
            // Both ends are inclusive, so 22:00 matches an interval ending at 22:00.
            if (Day == day && time >= From && time <= To)
                return true;
            // интервал, который заканчивается после полуночи
            var nextDay = (DayOfWeek)(((int)Day + 1) % 7);
            // A To value past 24 hours reaches into the next day. Friday 20:00 to 26:00 covers
            // Saturday 01:30, since 25:30 ≤ 26:00. Saturday wraps to Sunday through the modulo.
            return To > TimeSpan.FromDays(1) && nextDay == day && time + TimeSpan.FromDays(1) <= To;
        }

        /// <summary>
        /// Работает ли доставка в этот день и время. Без часов работы доставка работает всегда
        /// </summary>
        public static bool IsDeliveryAvaliable(DayOfWeek day, TimeSpan time)
        {
            var workingHours = Engine.Instance.Model.Menu?.DeliveryWorkingHours;
            if (workingHours == null || workingHours.Count == 0)
                return true;
            return workingHours.Any(deliveryDay => deliveryDay.Contains(day, time));
        }
    }
}
