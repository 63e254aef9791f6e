/*
 * Supplies the current time for the device, the server and the partner's time zone, and formats
 * and parses dates and times. There are two string forms: a fixed server form, and a display form
 * chosen by the backend culture and the AM/PM setting. The time properties build on each other:
 * Now reads the device clock and zone through the Java runtime, ServerUtcNow shifts Now by the
 * model's client-server difference, and PartnerNow shifts that again by the partner offset. The
 * parse helpers log and return false instead of throwing, except TimeFromStringCurrentFormat.
 */
using System;
using System.Globalization;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.EngineFolder
{
    /// <summary>
    /// Класс для облегчения задачи по работе с форматированием дат, получением времени с учетом часового пояса партнера и т.д.
    /// </summary>
    public static class LpDateTime
    {
        public const string ServerDateFormat = "dd.MM.yyyy";
        /// <summary>
        /// The colon is escaped so it is written literally rather than as the culture's time
        /// separator.
        /// </summary>
        public const string ServerTimeFormat = @"HH\:mm";

        /// <summary>
        /// Local wall-clock time is built from epoch milliseconds plus the zone offset at that
        /// instant, so daylight saving is included; for example, an offset of 3 hours adds
        /// 10,800,000 ms. The result carries DateTimeKind.Utc even though it holds local time. If
        /// any Java call throws, the UTC clock is returned with no offset.
        /// </summary>
        public static DateTime Now
        {
            get
            {
                try
                {
                    var nowMilliseconds = Java.Lang.JavaSystem.CurrentTimeMillis();
                    var timeZone = Java.Util.TimeZone.Default;
                    nowMilliseconds += timeZone.GetOffset(nowMilliseconds);
                    var jan1970 = DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc);
                    return jan1970.AddMilliseconds(nowMilliseconds);
                }
                catch
                {
                    return UtcNow;
                }
            }
        }

        public static DateTime UtcNow => DateTime.UtcNow;

        /// <summary>
        /// Серверное время, как Local
        /// </summary>
        public static DateTime ServerUtcNow
        {
            get
            {
                // Without an engine or model, the plain UTC clock is returned, not Now.
                if (Engine.Instance != null && Engine.Instance.Model != null)
                {
                    // TimeDiffClientServer is added as milliseconds to the device's local Now.
                    return Now.AddMilliseconds(Engine.Instance.Model.TimeDiffClientServer);
                }
                return UtcNow;
            }
        }

        public static DateTime PartnerNow
        {
            get
            {
                if (Engine.Instance != null && Engine.Instance.Model != null)
                {
                    // Partner time is server time plus the model's zone offset in milliseconds;
                    // without an engine or model it falls back to the device's Now.
                    return ServerUtcNow.AddMilliseconds(Engine.Instance.Model.GetTimeZoneOffsetMillis());
                }
                return Now;
            }
        }

        /// <summary>
        /// Counts from 1970-01-01 00:00 using dt's wall-clock value, ignoring its Kind, and the
        /// cast truncates toward zero. For example, 1.5 s after that midnight gives 1500 here and 1
        /// in DateTimeTotalSeconds; earlier values give negative results. On an exception it logs
        /// and returns 0.
        /// </summary>
        public static long DateTimeTotalMillis(this DateTime dt)
        {
            try
            {
                var ts = dt - new DateTime(1970, 1, 1);
                return (long)ts.TotalMilliseconds;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Bug with DateTime in DateTimeTotalMillis", e);
                return 0;
            }
        }

        public static long DateTimeTotalSeconds(this DateTime dt)
        {
            try
            {
                var ts = dt - new DateTime(1970, 1, 1);
                return (long)ts.TotalSeconds;
            }
            catch (Exception e)
            {
                LpLogger.LOG_E("Bug with DateTime in DateTimeTotalSeconds", e);
                return 0;
            }
        }

        /// <summary>
        /// Возвращает дату и время по-умолчанию
        /// </summary>
        public static DateTime DefaultDateTime => new DateTime(1970, 1, 1, 0, 0, 0, 0);

        public static bool IsAmPm => LpBackend.Instance.PlatformConfiguration.IsAmPm;

        public static string TimeToStringCurrentFormat(TimeSpan timeSpan)
        {
            // With AM/PM on, 13:05 is written as "1:05 PM"; otherwise as "13:05". The invariant
            // culture keeps the AM/PM designators fixed.
            string commonCultureFormat = IsAmPm ? "h:mm tt" : "HH:mm";
            DateTime time = DateTime.Today;
            // The span is added to today's midnight, so spans of 24 hours or more roll into the
            // next day: 25 hours prints as 01:00.
            time = time.Add(timeSpan);
            return time.ToString(commonCultureFormat, CultureInfo.InvariantCulture);
        }

        public static string TimeToStringCurrentFormat(DateTime dt)
        {
            string commonCultureFormat = IsAmPm ? "h:mm tt" : "HH:mm";
            return dt.ToString(commonCultureFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Throws FormatException when the text does not match the active pattern; the result's
        /// date part is today because the pattern has no date fields.
        /// </summary>
        public static DateTime TimeFromStringCurrentFormat(string dt)
        {
            string commonCultureFormat = IsAmPm ? "h:mm tt" : "HH:mm";
            return DateTime.ParseExact(dt, commonCultureFormat, CultureInfo.InvariantCulture);
        }

        public static string TimeToStringServerFormat(TimeSpan timeSpan)
        {
            return TimeToStringServerFormat(DateTime.Today.Add(timeSpan));
        }

        public static string TimeToStringServerFormat(DateTime dt)
        {
            return dt.ToString(ServerTimeFormat);
        }

        public static string DateToStringServerFormat(DateTime dt)
        {
            return dt.ToString(ServerDateFormat);
        }

        /// <summary>
        /// TimeSpan.Parse reads "14:30" as 14 h 30 min. Null or empty input returns false with a
        /// zero span and no log; parse failures are logged as warnings.
        /// </summary>
        public static bool ParseFromServerTimeFormat(string inputStr, out TimeSpan timeSpan)
        {
            if (!string.IsNullOrEmpty(inputStr))
            {
                try
                {
                    timeSpan = TimeSpan.Parse(inputStr);
                    return true;
                }
                catch
                {
                    LpLogger.LOG_W($"Error parsing time: {inputStr}");
                }
            }
            timeSpan = new TimeSpan();
            return false;
        }

        public static bool ParseFromServerDateFormat(string inputStr, out DateTime dateTime)
        {
            if (!string.IsNullOrEmpty(inputStr))
            {
                try
                {
                    // Requires exactly day.month.year with the backend culture; any mismatch
                    // throws here and becomes a false result with a default DateTime.
                    dateTime = DateTime.ParseExact(inputStr, ServerDateFormat, LpBackend.Instance.GetCultureInfo());
                    return true;
                }
                catch
                {
                    LpLogger.LOG_W($"Error parsing date from server: {inputStr}");
                }
            }
            dateTime = new DateTime();
            return false;
        }

        public static string DateToStringCurrentFormat(DateTime dateTime)
        {
            return dateTime.ToString(LpBackend.Instance.GetCultureInfo().DateTimeFormat.ShortDatePattern);
        }

        public static bool ParseFromCurrentDateFormat(string inputStr, out DateTime dateTime)
        {
            if (string.IsNullOrEmpty(inputStr))
            {
                dateTime = new DateTime();
                return false;
            }

            // TryParseExact does not throw; on failure dateTime keeps its default value and a
            // warning is logged.
            var isParsed = DateTime.TryParseExact(
                inputStr,
                LpBackend.Instance.GetCultureInfo().DateTimeFormat.ShortDatePattern,
                LpBackend.Instance.GetCultureInfo(),
                DateTimeStyles.None,
                out dateTime);

            if (!isParsed)
            {
                LpLogger.LOG_W($"Error parsing date: {inputStr}");
            }

            return isParsed;
        }
    }
}
