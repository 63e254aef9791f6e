// Stand-in for Mono.Android's Java.Util, Java.Net, Java.Text, Java.Security, Java.Lang.Reflect and Java.Lang.ClassLoader.
using System;
using System.Collections.Generic;
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
    public class ClassLoader : Object
    {
        public static ClassLoader SystemClassLoader { get; } = new ClassLoader();
        public Class LoadClass(string name)
        {
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) { var t = a.GetType(name); if (t != null) return Class.FromType(t); }
            throw new ClassNotFoundException(name);
        }
    }
}

namespace Java.Lang.Reflect
{
    public class Field : Java.Lang.Object
    {
        readonly System.Reflection.FieldInfo fi;
        public Field(System.Reflection.FieldInfo f) { fi = f; }
        public string Name => fi.Name;
        public bool Accessible { get; set; }
        public Java.Lang.Object Get(Java.Lang.Object obj) => fi.GetValue(obj) as Java.Lang.Object;
        public void Set(Java.Lang.Object obj, Java.Lang.Object value) => fi.SetValue(obj, value);
        public int GetInt(Java.Lang.Object obj) => (int)fi.GetValue(obj);
    }
    public class Method : Java.Lang.Object
    {
        readonly System.Reflection.MethodInfo method;
        public Method(System.Reflection.MethodInfo m) { method = m; }
        public string Name => method.Name;
        public bool Accessible { get; set; }
        /// <summary>
        /// An exception thrown by the invoked method surfaces as .NET's TargetInvocationException,
        /// not as the InvocationTargetException that java.lang.reflect.Method.invoke throws.
        /// </summary>
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => method.Invoke(receiver, args) as Java.Lang.Object;
    }
    public class InvocationTargetException : Java.Lang.Exception { }
}

namespace Java.Util
{
    public interface IIterator : IJavaObject { bool HasNext { get; } Java.Lang.Object Next(); void Remove(); }
    public interface IEnumeration : IJavaObject { bool HasMoreElements { get; } Java.Lang.Object NextElement(); }
    public interface ICollection : IJavaObject { int Size(); IIterator Iterator(); }
    public interface IList : ICollection { Java.Lang.Object Get(int location); }
    public interface IMap : IJavaObject { int Size(); }

    public class Locale : Java.Lang.Object
    {
        public Locale(string language) : this(language, "") { }
        public Locale(string language, string country) { Language = language?.ToLowerInvariant() ?? ""; Country = country?.ToUpperInvariant() ?? ""; }
        public string Language { get; }
        public string Country { get; }
        public static Locale Default { get; set; } = FromCulture(CultureInfo.CurrentCulture);
        public static Locale English { get; } = new Locale("en");
        public static Locale Us { get; } = new Locale("en", "US");
        public static Locale Uk { get; } = new Locale("en", "GB");
        public static Locale German { get; } = new Locale("de");
        public static Locale French { get; } = new Locale("fr");
        public static Locale Root { get; } = new Locale("");
        public static void SetDefault(Locale locale) => Default = locale;
        public string DisplayLanguage => Culture()?.EnglishName ?? Language;
        public string DisplayName => DisplayLanguage;
        public string ISO3Language => Culture()?.ThreeLetterISOLanguageName ?? Language;
        public string ToLanguageTag() => Country.Length > 0 ? Language + "-" + Country : Language;
        public static Locale ForLanguageTag(string tag) { var p = (tag ?? "").Split('-', '_'); return new Locale(p[0], p.Length > 1 ? p[1] : ""); }
        CultureInfo Culture() { try { return CultureInfo.GetCultureInfo(ToLanguageTag()); } catch (CultureNotFoundException) { return null; } }
        static Locale FromCulture(CultureInfo c) { var p = c.Name.Split('-'); return new Locale(p.Length > 0 && p[0].Length > 0 ? p[0] : "en", p.Length > 1 ? p[1] : ""); }
        public override string ToString() => Country.Length > 0 ? Language + "_" + Country : Language;
        public override bool Equals(object o) => o is Locale l && l.Language == Language && l.Country == Country;
        public override int GetHashCode() => ToString().GetHashCode();
    }

    public class TimeZone : Java.Lang.Object
    {
        readonly TimeZoneInfo zone;
        TimeZone(TimeZoneInfo z) { zone = z; }
        public static TimeZone Default { get; set; } = new TimeZone(TimeZoneInfo.Local);
        public static TimeZone GetTimeZone(string id) { try { return new TimeZone(TimeZoneInfo.FindSystemTimeZoneById(id)); } catch (TimeZoneNotFoundException) { return new TimeZone(TimeZoneInfo.Utc); } }
        public string ID => zone.Id;
        public int RawOffset => (int)zone.BaseUtcOffset.TotalMilliseconds;
        public int GetOffset(long date) => (int)zone.GetUtcOffset(DateTimeOffset.FromUnixTimeMilliseconds(date)).TotalMilliseconds;
        public string DisplayName => zone.DisplayName;
        public string GetDisplayName(bool daylight, int style) => zone.DisplayName;
        public bool InDaylightTime(Date date) => zone.IsDaylightSavingTime(DateTimeOffset.FromUnixTimeMilliseconds(date.Time));
    }

    public class Date : Java.Lang.Object
    {
        public Date() { Time = Java.Lang.JavaSystem.CurrentTimeMillis(); }
        public Date(long date) { Time = date; }
        public long Time { get; set; }
        public override string ToString() => DateTimeOffset.FromUnixTimeMilliseconds(Time).ToLocalTime().ToString("ddd MMM dd HH:mm:ss zzz yyyy", CultureInfo.InvariantCulture);
    }

    public class Calendar : Java.Lang.Object
    {
        public const int Era = 0, Year = 1, Month = 2, WeekOfYear = 3, DayOfMonth = 5, Date = 5, DayOfYear = 6, DayOfWeek = 7, AmPm = 9, Hour = 10, HourOfDay = 11, Minute = 12, Second = 13, Millisecond = 14;
        DateTime value = DateTime.Now;
        public static Calendar Instance => new Calendar();
        /// <summary>
        /// The zone is ignored and the calendar works in local time; Java's
        /// Calendar.getInstance(zone) uses the given zone.
        /// </summary>
        public static Calendar GetInstance(TimeZone zone) => new Calendar();
        public long TimeInMillis { get => new DateTimeOffset(value).ToUnixTimeMilliseconds(); set => this.value = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime; }
        public Java.Util.Date Time { get => new Java.Util.Date(TimeInMillis); set => TimeInMillis = value.Time; }
        /// <summary>
        /// Era and WeekOfYear, and any other field not listed, read as 0 here, unlike
        /// java.util.Calendar, which computes them.
        /// </summary>
        public int Get(int field) => field switch
        {
            Year => value.Year, Month => value.Month - 1, DayOfMonth => value.Day, DayOfYear => value.DayOfYear, DayOfWeek => (int)value.DayOfWeek + 1,
            Hour => value.Hour % 12, HourOfDay => value.Hour, Minute => value.Minute, Second => value.Second, Millisecond => value.Millisecond, AmPm => value.Hour < 12 ? 0 : 1, _ => 0
        };
        public void Set(int field, int v)
        {
            switch (field)
            {
                case Year: value = value.AddYears(v - value.Year); break;
                case Month: value = value.AddMonths(v - (value.Month - 1)); break;
                case DayOfMonth: value = value.AddDays(v - value.Day); break;
                case HourOfDay: value = value.AddHours(v - value.Hour); break;
                case Minute: value = value.AddMinutes(v - value.Minute); break;
                case Second: value = value.AddSeconds(v - value.Second); break;
                case Millisecond: value = value.AddMilliseconds(v - value.Millisecond); break;
            }
        }
        /// <summary>
        /// Milliseconds are reset to 0, and an out-of-range month or day throws
        /// ArgumentOutOfRangeException, where Java's lenient Calendar keeps the other fields and
        /// rolls over, so January 32 becomes February 1.
        /// </summary>
        public void Set(int year, int month, int date) => value = new DateTime(year, month + 1, date, value.Hour, value.Minute, value.Second);
        public void Set(int year, int month, int date, int hourOfDay, int minute) => value = new DateTime(year, month + 1, date, hourOfDay, minute, 0);
        public void Add(int field, int amount)
        {
            switch (field)
            {
                case Year: value = value.AddYears(amount); break;
                case Month: value = value.AddMonths(amount); break;
                case DayOfMonth: case DayOfYear: case DayOfWeek: value = value.AddDays(amount); break;
                case Hour: case HourOfDay: value = value.AddHours(amount); break;
                case Minute: value = value.AddMinutes(amount); break;
                case Second: value = value.AddSeconds(amount); break;
                case Millisecond: value = value.AddMilliseconds(amount); break;
            }
        }
        /// <summary>
        /// Only DayOfMonth gets its maximum; any other field returns its current value instead of
        /// the largest value it can take.
        /// </summary>
        public int GetActualMaximum(int field) => field == DayOfMonth ? DateTime.DaysInMonth(value.Year, value.Month) : Get(field);
        public TimeZone TimeZone { get; set; } = TimeZone.Default;
    }

    public class Random : Java.Lang.Object
    {
        readonly System.Random random;
        public Random() { random = new System.Random(); }
        /// <summary>
        /// The same seed gives a different sequence from java.util.Random, which yields the same
        /// numbers for a given seed on every JVM.
        /// </summary>
        public Random(long seed) { random = new System.Random((int)(seed ^ (seed >> 32))); }
        /// <summary>
        /// int.MaxValue is never returned, since the upper bound of Next is exclusive; Java's
        /// nextInt covers every int value.
        /// </summary>
        public int NextInt() => random.Next(int.MinValue, int.MaxValue);
        public int NextInt(int n) => random.Next(n);
        public long NextLong() => random.NextInt64();
        public double NextDouble() => random.NextDouble();
        public float NextFloat() => (float)random.NextDouble();
        public bool NextBoolean() => random.Next(2) == 1;
    }

    public class UUID : Java.Lang.Object
    {
        readonly Guid guid;
        UUID(Guid g) { guid = g; }
        public static UUID RandomUUID() => new UUID(Guid.NewGuid());
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));
        public static UUID NameUUIDFromBytes(byte[] name)
        {
            var h = System.Security.Cryptography.MD5.HashData(name);
            h[6] = (byte)((h[6] & 0x0f) | 0x30); h[8] = (byte)((h[8] & 0x3f) | 0x80);
            return FromString(BitConverter.ToString(h).Replace("-", "").ToLowerInvariant().Insert(20, "-").Insert(16, "-").Insert(12, "-").Insert(8, "-"));
        }
        public override string ToString() => guid.ToString();
    }

    public class Timer : Java.Lang.Object
    {
        readonly List<System.Threading.Timer> timers = new List<System.Threading.Timer>();
        public Timer() { }
        public Timer(bool isDaemon) { }
        public void Schedule(TimerTask task, long delay) { lock (timers) timers.Add(new System.Threading.Timer(_ => task.Run(), null, delay, System.Threading.Timeout.Infinite)); }
        public void Schedule(TimerTask task, long delay, long period) { lock (timers) timers.Add(new System.Threading.Timer(_ => task.Run(), null, delay, period)); }
        public void ScheduleAtFixedRate(TimerTask task, long delay, long period) => Schedule(task, delay, period);
        public void Cancel() { lock (timers) { foreach (var t in timers) t.Dispose(); timers.Clear(); } }
        public int Purge() => 0;
    }
    public abstract class TimerTask : Java.Lang.Object, Java.Lang.IRunnable
    {
        public abstract void Run();
        /// <summary>
        /// Cancelling does not stop the task, which its Timer keeps running, and always returns
        /// true; Java's TimerTask.cancel prevents further runs and returns whether it stopped any
        /// scheduled run.
        /// </summary>
        public virtual bool Cancel() => true;
    }

    public static class Arrays
    {
        /// <summary>
        /// A separate list is returned, not the fixed-size view that writes through to the array
        /// which Java's Arrays.asList gives.
        /// </summary>
        public static IList<T> AsList<T>(params T[] a) => new List<T>(a);
    }
    public class ArrayList : Java.Lang.Object, IList
    {
        readonly List<Java.Lang.Object> list = new List<Java.Lang.Object>();
        public ArrayList() { }
        public ArrayList(System.Collections.ICollection items) { foreach (var i in items) list.Add(i as Java.Lang.Object); }
        public bool Add(Java.Lang.Object o) { list.Add(o); return true; }
        public Java.Lang.Object Get(int location) => list[location];
        public int Size() => list.Count;
        public IIterator Iterator() => new ListIterator(list);
        sealed class ListIterator : Java.Lang.Object, IIterator
        {
            readonly List<Java.Lang.Object> l; int i;
            public ListIterator(List<Java.Lang.Object> l) { this.l = l; }
            public bool HasNext => i < l.Count;
            public Java.Lang.Object Next() => l[i++];
            public void Remove() => l.RemoveAt(--i);
        }
    }
    public class HashMap : Java.Lang.Object, IMap
    {
        readonly Dictionary<Java.Lang.Object, Java.Lang.Object> map = new Dictionary<Java.Lang.Object, Java.Lang.Object>();
        /// <summary>
        /// A null key makes Dictionary throw ArgumentNullException, whereas java.util.HashMap
        /// accepts one null key.
        /// </summary>
        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value) { map.TryGetValue(key, out var old); map[key] = value; return old; }
        public Java.Lang.Object Get(Java.Lang.Object key) => map.TryGetValue(key, out var v) ? v : null;
        public bool ContainsKey(Java.Lang.Object key) => map.ContainsKey(key);
        public int Size() => map.Count;
    }
}

namespace Java.Util.Concurrent
{
    public enum TimeUnit { Nanoseconds, Microseconds, Milliseconds, Seconds, Minutes, Hours, Days }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        readonly System.Uri uri;
        public URL(string spec) { if (!System.Uri.TryCreate(spec, System.UriKind.Absolute, out uri)) throw new MalformedURLException(spec); }
        public string Protocol => uri.Scheme;
        public string Host => uri.Host;
        /// <summary>
        /// An explicit port equal to the scheme's default, as in :80 for http, still reads as -1
        /// here; Java's URL.getPort returns -1 only when no port was written.
        /// </summary>
        public int Port => uri.IsDefaultPort ? -1 : uri.Port;
        public string Path => uri.AbsolutePath;
        public string Query => uri.Query.Length > 1 ? uri.Query.Substring(1) : null;
        public string File => uri.PathAndQuery;
        public string Ref => uri.Fragment.Length > 1 ? uri.Fragment.Substring(1) : null;
        public URI ToURI() => new URI(uri.ToString());
        public override string ToString() => uri.ToString();
    }
    public class URI : Java.Lang.Object
    {
        readonly System.Uri uri;
        public URI(string str) { if (!System.Uri.TryCreate(str, System.UriKind.RelativeOrAbsolute, out uri)) throw new URISyntaxException(str, "Illegal character"); }
        public string Host => uri.IsAbsoluteUri ? uri.Host : null;
        public string Scheme => uri.IsAbsoluteUri ? uri.Scheme : null;
        public string Path => uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString;
        public string Query => uri.IsAbsoluteUri && uri.Query.Length > 1 ? System.Uri.UnescapeDataString(uri.Query.Substring(1)) : null;
        public int Port => uri.IsAbsoluteUri && !uri.IsDefaultPort ? uri.Port : -1;
        public static URI Create(string str) => new URI(str);
        public override string ToString() => uri.OriginalString;
    }
    public static class URLEncoder
    {
        public static string Encode(string s, string enc) => System.Net.WebUtility.UrlEncode(s);
    }
    public static class URLDecoder
    {
        public static string Decode(string s, string enc) => System.Net.WebUtility.UrlDecode(s);
    }
    public class MalformedURLException : Java.IO.IOException { public MalformedURLException() { } public MalformedURLException(string detailMessage) : base(detailMessage) { } }
    public class URISyntaxException : Java.Lang.Exception { public URISyntaxException(string input, string reason) : base(reason + ": " + input) { } }
    public class UnknownHostException : Java.IO.IOException { public UnknownHostException() { } public UnknownHostException(string detailMessage) : base(detailMessage) { } }
    public class SocketTimeoutException : Java.IO.IOException { public SocketTimeoutException() { } public SocketTimeoutException(string detailMessage) : base(detailMessage) { } }
    public class ConnectException : Java.IO.IOException { public ConnectException() { } public ConnectException(string detailMessage) : base(detailMessage) { } }
    public class InetAddress : Java.Lang.Object
    {
        readonly System.Net.IPAddress address;
        InetAddress(System.Net.IPAddress a) { address = a; }
        public static InetAddress GetByName(string host) { try { return new InetAddress(System.Net.Dns.GetHostAddresses(host)[0]); } catch (System.Exception e) { throw new UnknownHostException(e.Message); } }
        public string HostAddress => address.ToString();
    }
}

namespace Java.Text
{
    public abstract class Format : Java.Lang.Object { }
    public class ParseException : Java.Lang.Exception
    {
        public ParseException(string detailMessage, int location) : base(detailMessage) { ErrorOffset = location; }
        public int ErrorOffset { get; }
    }
    public abstract class DateFormat : Format
    {
        public const int Full = 0, Long = 1, Medium = 2, Short = 3, Default = 2;
        public string Format(Java.Util.Date date) => FormatDate(date);
        public string Format(Java.Lang.Object obj) => obj is Java.Util.Date d ? FormatDate(d) : obj?.ToString();
        protected abstract string FormatDate(Java.Util.Date date);
        public abstract Java.Util.Date Parse(string source);
        public Java.Util.TimeZone TimeZone { get; set; } = Java.Util.TimeZone.Default;
    }
    // Java date patterns turned into .NET ones (letters that mean the same are kept).
    public class SimpleDateFormat : DateFormat
    {
        readonly string pattern; readonly CultureInfo culture;
        public SimpleDateFormat(string pattern) : this(pattern, Java.Util.Locale.Default) { }
        public SimpleDateFormat(string pattern, Java.Util.Locale locale)
        {
            this.pattern = pattern;
            try { culture = CultureInfo.GetCultureInfo(locale?.ToLanguageTag() ?? ""); } catch (CultureNotFoundException) { culture = CultureInfo.InvariantCulture; }
        }
        /// <summary>
        /// u becomes the day of the month rather than Java's day-of-week number, and Z gives +01:00
        /// style offsets rather than Java's +0100.
        /// </summary>
        string NetPattern() => System.Text.RegularExpressions.Regex.Replace(pattern, "'[^']*'|a+|E{4,}|E{1,3}|u+|S+|Z+|X+", m => m.Value[0] switch
        {
            '\'' => m.Value, 'a' => "tt", 'E' => m.Value.Length >= 4 ? "dddd" : "ddd", 'u' => "%d", 'S' => new string('f', m.Value.Length), _ => "zzz"
        });
        /// <summary>
        /// The TimeZone property is not used; dates are always formatted in the machine's local
        /// zone, unlike Java, which formats in the format's own time zone.
        /// </summary>
        protected override string FormatDate(Java.Util.Date date) => DateTimeOffset.FromUnixTimeMilliseconds(date.Time).ToLocalTime().ToString(NetPattern(), culture);
        public override Java.Util.Date Parse(string source)
        {
            if (DateTimeOffset.TryParseExact(source, NetPattern(), culture, DateTimeStyles.AssumeLocal, out var v)) return new Java.Util.Date(v.ToUnixTimeMilliseconds());
            throw new ParseException("Unparseable date: \"" + source + "\"", 0);
        }
        public string ToPattern() => pattern;
    }
    public class NumberFormat : Format
    {
        public static NumberFormat Instance => new NumberFormat();
        /// <summary>
        /// The locale is ignored and the fraction digit properties are never read, so output always
        /// uses invariant grouping and at most three decimals.
        /// </summary>
        public static NumberFormat GetInstance(Java.Util.Locale locale) => new NumberFormat();
        public virtual string Format(double number) => number.ToString("#,##0.###", CultureInfo.InvariantCulture);
        public virtual string Format(long number) => number.ToString("#,##0", CultureInfo.InvariantCulture);
        public int MaximumFractionDigits { get; set; } = 3;
        public int MinimumFractionDigits { get; set; }
    }
    public class DecimalFormat : NumberFormat
    {
        readonly string pattern;
        public DecimalFormat(string pattern) { this.pattern = pattern; }
        public override string Format(double number) => number.ToString(pattern.Replace("'", ""), CultureInfo.InvariantCulture);
        public override string Format(long number) => number.ToString(pattern.Replace("'", ""), CultureInfo.InvariantCulture);
    }
}

namespace Java.Security
{
    public class GeneralSecurityException : Java.Lang.Exception { public GeneralSecurityException() { } public GeneralSecurityException(string m) : base(m) { } }
    public class NoSuchAlgorithmException : GeneralSecurityException { public NoSuchAlgorithmException() { } public NoSuchAlgorithmException(string m) : base(m) { } }
    public abstract class MessageDigest : Java.Lang.Object
    {
        public string Algorithm { get; }
        readonly System.IO.MemoryStream buffer = new System.IO.MemoryStream();
        protected MessageDigest(string algorithm) { Algorithm = algorithm; }
        public static MessageDigest GetInstance(string algorithm) => (algorithm ?? "").ToUpperInvariant().Replace("-", "") switch
        {
            "MD5" or "SHA" or "SHA1" or "SHA256" or "SHA512" => new Impl(algorithm),
            _ => throw new NoSuchAlgorithmException(algorithm + " MessageDigest not available")
        };
        public void Update(byte[] input) => buffer.Write(input, 0, input.Length);
        public void Update(byte[] input, int offset, int len) => buffer.Write(input, offset, len);
        public void Update(byte input) => buffer.WriteByte(input);
        public byte[] Digest(byte[] input) { Update(input); return Digest(); }
        public byte[] Digest()
        {
            var data = buffer.ToArray(); buffer.SetLength(0);
            return Algorithm.ToUpperInvariant().Replace("-", "") switch
            {
                "MD5" => System.Security.Cryptography.MD5.HashData(data),
                "SHA256" => System.Security.Cryptography.SHA256.HashData(data),
                "SHA512" => System.Security.Cryptography.SHA512.HashData(data),
                _ => System.Security.Cryptography.SHA1.HashData(data)
            };
        }
        public void Reset() => buffer.SetLength(0);
        sealed class Impl : MessageDigest { public Impl(string a) : base(a) { } }
    }
}
