// Stand-in for Mono.Android's Android.Content.Res, Android.Content.PM and Android.Util: resources, packages, metrics, logging.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Path = System.IO.Path;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public static Resources System { get; } = new Resources();
        // The device plugs the app's resources in here: raw value text by id ("16dp", "#FF0000", "Hello", "true", "3"),
        // string arrays by id, drawables by id, and ids by (name, type, package).
        public static Func<int, string> ValueLookup = id => null;
        public static Func<int, string[]> ArrayLookup = id => null;
        /// <summary>
        /// Any id gives a transparent ColorDrawable unless the device replaces this lookup, where
        /// Android throws Resources.NotFoundException for an unknown id.
        /// </summary>
        public static Func<int, Drawable> DrawableLookup = id => new ColorDrawable(Color.Transparent);
        public static Func<string, string, string, int> IdentifierLookup = (name, defType, defPackage) => 0;
        public static Func<int, string> NameLookup = id => null;
        public static Func<int, Stream> RawLookup = id => null;

        public Resources() { }
        public Resources(AssetManager assets, DisplayMetrics metrics, Configuration config) { DisplayMetrics = metrics ?? DisplayMetrics; Configuration = config ?? Configuration; }
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f, ScaledDensity = 3f, DensityDpi = DisplayMetricsDensity.Xxhigh, Xdpi = 480f, Ydpi = 480f };
        public Configuration Configuration { get; } = new Configuration();
        public AssetManager Assets => AssetManager.Instance;
        public Theme NewTheme() => new Theme(this);

        string Value(int id) => ValueLookup(id);
        /// <summary>
        /// A missing value gives an empty string here, and GetStringArray, GetBoolean, GetInteger
        /// and GetColor likewise fall back to an empty array, false, 0 and 0; Android throws
        /// NotFoundException for an unknown id.
        /// </summary>
        public string GetString(int id) => Value(id) ?? "";
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => Java.Lang.String.Format(GetString(id), formatArgs);
        public Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));
        public string[] GetStringArray(int id) => ArrayLookup(id) ?? new string[0];
        public int[] GetIntArray(int id) => Array.ConvertAll(GetStringArray(id), s => int.TryParse(s, out var v) ? v : 0);
        /// <summary>
        /// The quantity is ignored and the plain string comes back; Android picks the plural form
        /// for the quantity and locale.
        /// </summary>
        public string GetQuantityString(int id, int quantity) => GetString(id);
        public string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs) => GetString(id, formatArgs);
        public bool GetBoolean(int id) => string.Equals(Value(id)?.Trim(), "true", StringComparison.OrdinalIgnoreCase);
        public int GetInteger(int id) => int.TryParse(Value(id)?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;
        public float GetDimension(int id) => ToPixels(Value(id));
        public int GetDimensionPixelSize(int id) { float f = GetDimension(id); int r = (int)(f + 0.5f); return r == 0 && f > 0 ? 1 : r; }
        public int GetDimensionPixelOffset(int id) => (int)GetDimension(id);
        /// <summary>
        /// Always 0 here; Android scales the stored fraction by base or pbase.
        /// </summary>
        public float GetFraction(int id, int @base, int pbase) => 0f;
        public Color GetColor(int id) => new Color(ParseColor(Value(id)));
        /// <summary>
        /// The theme argument is ignored in this overload and in the theme overloads of
        /// GetColorStateList and GetDrawable.
        /// </summary>
        public Color GetColor(int id, Theme theme) => GetColor(id);
        /// <summary>
        /// Gives a one-color list built from the value; Android reads a color selector resource
        /// that can hold several states.
        /// </summary>
        public ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(GetColor(id));
        public ColorStateList GetColorStateList(int id, Theme theme) => GetColorStateList(id);
        public Drawable GetDrawable(int id) => DrawableLookup(id);
        public Drawable GetDrawable(int id, Theme theme) => DrawableLookup(id);
        public Stream OpenRawResource(int id) => RawLookup(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
        public int GetIdentifier(string name, string defType, string defPackage) => IdentifierLookup(name, defType, defPackage);
        public string GetResourceName(int resid) => NameLookup(resid) ?? throw new NotFoundException("Unable to find resource ID #0x" + resid.ToString("x"));
        public string GetResourceEntryName(int resid) { var n = GetResourceName(resid); int i = n.LastIndexOf('/'); return i < 0 ? n : n.Substring(i + 1); }
        /// <summary>
        /// Returns an empty TypedArray that answers every read with its default, where Android
        /// reads the attribute set.
        /// </summary>
        public TypedArray ObtainAttributes(IAttributeSet set, int[] attrs) => new TypedArray();

        float ToPixels(string v)
        {
            if (string.IsNullOrWhiteSpace(v)) return 0f;
            v = v.Trim();
            int i = v.Length;
            while (i > 0 && char.IsLetter(v[i - 1])) i--;
            if (!float.TryParse(v.Substring(0, i), NumberStyles.Float, CultureInfo.InvariantCulture, out float n)) return 0f;
            return v.Substring(i) switch
            {
                "dp" or "dip" => TypedValue.ApplyDimension(ComplexUnitType.Dip, n, DisplayMetrics),
                "sp" => TypedValue.ApplyDimension(ComplexUnitType.Sp, n, DisplayMetrics),
                "pt" => TypedValue.ApplyDimension(ComplexUnitType.Pt, n, DisplayMetrics),
                "in" => TypedValue.ApplyDimension(ComplexUnitType.In, n, DisplayMetrics),
                "mm" => TypedValue.ApplyDimension(ComplexUnitType.Mm, n, DisplayMetrics),
                _ => n
            };
        }
        static int ParseColor(string v)
        {
            if (string.IsNullOrWhiteSpace(v)) return 0;
            v = v.Trim();
            if (v[0] != '#') return 0;
            string h = v.Substring(1);
            if (h.Length == 3 || h.Length == 4) { var s = ""; foreach (var c in h) s += new string(c, 2); h = s; }
            if (!uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint x)) return 0;
            return (int)(h.Length == 6 ? x | 0xFF000000 : x);
        }

        public class Theme : Java.Lang.Object
        {
            readonly Resources resources;
            internal Theme(Resources r) { resources = r; }
            public Resources Resources => resources;
            /// <summary>
            /// Always reports failure and zeroes the output; Android resolves the attribute from
            /// the theme's styles.
            /// </summary>
            public bool ResolveAttribute(int resid, TypedValue outValue, bool resolveRefs) { outValue.Data = 0; outValue.ResourceId = 0; return false; }
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray();
            public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new TypedArray();
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray();
            /// <summary>
            /// Does nothing here; Android applies the style's attributes to the theme.
            /// </summary>
            public void ApplyStyle(int resId, bool force) { }
        }
        public class NotFoundException : Android.Util.AndroidRuntimeException
        {
            public NotFoundException() { }
            public NotFoundException(string name) : base(name) { }
        }
    }

    public class Configuration : Java.Lang.Object
    {
        public int SmallestScreenWidthDp { get; set; } = 360;
        public int ScreenWidthDp { get; set; } = 360;
        public int ScreenHeightDp { get; set; } = 640;
        public int DensityDpi { get; set; } = 480;
        public float FontScale { get; set; } = 1f;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public Orientation Orientation { get; set; } = Orientation.Portrait;
        public ScreenLayout ScreenLayout { get; set; } = ScreenLayout.SizeNormal;
        public UiMode UiMode { get; set; }
        public void SetLocale(Java.Util.Locale loc) => Locale = loc;
    }
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }
    [Flags] public enum ScreenLayout { SizeUndefined = 0, SizeSmall = 1, SizeNormal = 2, SizeLarge = 3, SizeXlarge = 4, SizeMask = 15 }
    [Flags] public enum UiMode { TypeNormal = 1, NightNo = 16, NightYes = 32, NightMask = 48 }

    /// <summary>
    /// Holds no attributes: every getter gives the default passed in, or null, and HasValue is
    /// false; Android returns the values read from the layout or theme.
    /// </summary>
    public class TypedArray : Java.Lang.Object
    {
        public int Length() => 0;
        public Color GetColor(int index, int defValue) => new Color(defValue);
        public Color GetColor(int index, Color defValue) => defValue;
        public bool GetBoolean(int index, bool defValue) => defValue;
        public int GetInt(int index, int defValue) => defValue;
        public int GetInteger(int index, int defValue) => defValue;
        public float GetFloat(int index, float defValue) => defValue;
        public float GetDimension(int index, float defValue) => defValue;
        public int GetDimensionPixelSize(int index, int defValue) => defValue;
        public int GetDimensionPixelOffset(int index, int defValue) => defValue;
        public int GetResourceId(int index, int defValue) => defValue;
        public int GetLayoutDimension(int index, int defValue) => defValue;
        public string GetString(int index) => null;
        public Java.Lang.ICharSequence GetText(int index) => null;
        public Drawable GetDrawable(int index) => null;
        public ColorStateList GetColorStateList(int index) => null;
        public bool HasValue(int index) => false;
        public void Recycle() { }
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(int[][] states, int[] colors) { States = states; Colors = colors; }
        public int[][] States { get; }
        public int[] Colors { get; }
        public int DefaultColor => Colors != null && Colors.Length > 0 ? Colors[Colors.Length - 1] : 0;
        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new int[] { color });
        /// <summary>
        /// The state set and the passed default are ignored and DefaultColor, the last color, comes
        /// back; Android matches stateSet against States and uses defaultColor when none matches.
        /// </summary>
        public int GetColorForState(int[] stateSet, Color defaultColor) => DefaultColor;
        public bool IsStateful => Colors != null && Colors.Length > 1;
    }

    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        // the folder of the app's assets (the device sets it)
        public static string Root { get; set; } = "Assets";
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Root, fileName));
        /// <summary>
        /// The access mode is ignored; files are read from Root on the host file system.
        /// </summary>
        public Stream Open(string fileName, Access accessMode) => Open(fileName);
        public string[] List(string path) { var d = Path.Combine(Root, path ?? ""); return Directory.Exists(d) ? Array.ConvertAll(Directory.GetFileSystemEntries(d), Path.GetFileName) : new string[0]; }
        public enum Access { Unknown = 0, Random = 1, Streaming = 2, Buffer = 3 }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10, Locked = 14 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    public enum Permission { Granted = 0, Denied = -1 }
    [Flags]
    public enum PackageInfoFlags
    {
        Activities = 1, Receivers = 2, Services = 4, Providers = 8, Instrumentation = 16, Intents = 32, Signatures = 64, MetaData = 128,
        Gids = 256, SharedLibraryFiles = 1024, UriPermissionPatterns = 2048, Permissions = 4096, Configurations = 16384, MatchDefaultOnly = 65536
    }
    [Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64, Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048, LayoutDirection = 8192, FontScale = 1073741824 }

    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        // the device may set what the package reports and which other apps answer an intent
        public static int VersionCode { get; set; } = 1;
        public static string VersionName { get; set; } = "1.0";
        public static Func<Intent, IList<ResolveInfo>> ActivityResolver = intent => new List<ResolveInfo>();
        public static readonly Dictionary<string, string> MetaData = new Dictionary<string, string>();
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            // Only Context.DefaultPackageName is known here; any other name throws
            // NameNotFoundException, even for a package Android would find installed.
            if (packageName != Context.DefaultPackageName) throw new NameNotFoundException(packageName);
            // The signature is the UTF-8 bytes of the package name, not the signing certificate
            // Android returns.
            return new PackageInfo { PackageName = packageName, VersionCode = VersionCode, VersionName = VersionName, Signatures = new[] { new Signature(packageName) } };
        }
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Context.DefaultPackageName) throw new NameNotFoundException(packageName);
            var b = new Bundle();
            foreach (var kv in MetaData) b.PutString(kv.Key, kv.Value);
            return new ApplicationInfo { PackageName = packageName, MetaData = b };
        }
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => ActivityResolver(intent);
        public ResolveInfo ResolveActivity(Intent intent, PackageInfoFlags flags) { var l = ActivityResolver(intent); return l.Count > 0 ? l[0] : null; }
        /// <summary>
        /// No launch intent, no system feature and every permission granted, whatever is asked;
        /// Android answers these from the installed packages, the hardware and the granted
        /// permissions.
        /// </summary>
        public Intent GetLaunchIntentForPackage(string packageName) => null;
        public bool HasSystemFeature(string name) => false;
        public Permission CheckPermission(string permName, string pkgName) => Permission.Granted;
        public string GetInstallerPackageName(string packageName) => null;

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException() { }
            public NameNotFoundException(string name) : base(name) { }
        }
    }
    public class PackageItemInfo : Java.Lang.Object
    {
        public string Name { get; set; }
        public string PackageName { get; set; }
        public Bundle MetaData { get; set; }
        public int Icon { get; set; }
    }
    public class ApplicationInfo : PackageItemInfo
    {
        public string DataDir { get; set; }
        public ApplicationInfoFlags Flags { get; set; }
        public string SourceDir { get; set; }
        public int TargetSdkVersion { get; set; } = 28;
    }
    [Flags] public enum ApplicationInfoFlags { System = 1, Debuggable = 2, ExternalStorage = 262144 }
    public class ActivityInfo : PackageItemInfo { public ApplicationInfo ApplicationInfo { get; set; } }
    public class ResolveInfo : Java.Lang.Object { public ActivityInfo ActivityInfo { get; set; } }
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
        public long FirstInstallTime { get; set; }
        public long LastUpdateTime { get; set; }
        public Signature[] Signatures { get; set; }
        public ActivityInfo[] Activities { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }
    public class Signature : Java.Lang.Object
    {
        readonly byte[] bytes;
        public Signature(string text) { bytes = global::System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        public Signature(byte[] signature) { bytes = signature; }
        public byte[] ToByteArray() => (byte[])bytes.Clone();
        public string ToCharsString() => global::System.BitConverter.ToString(bytes).Replace("-", "").ToLowerInvariant();
    }
    public class ConfigurationInfo : Java.Lang.Object
    {
        public int ReqGlEsVersion { get; set; } = 0x30000;
        public string GlEsVersion => (ReqGlEsVersion >> 16) + "." + (ReqGlEsVersion & 0xffff);
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, In = 4, Mm = 5 }
    public enum DisplayMetricsDensity { Low = 120, Medium = 160, Tv = 213, High = 240, Xhigh = 320, Xxhigh = 480, Xxxhigh = 640, Default = 160 }

    public interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespace_, string name);
    }
    public interface IPrinter : IJavaObject { void Println(string x); }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; } = 1f;
        public float ScaledDensity { get; set; } = 1f;
        public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Medium;
        public float Xdpi { get; set; } = 160f;
        public float Ydpi { get; set; } = 160f;
        public void SetTo(DisplayMetrics o) { WidthPixels = o.WidthPixels; HeightPixels = o.HeightPixels; Density = o.Density; ScaledDensity = o.ScaledDensity; DensityDpi = o.DensityDpi; Xdpi = o.Xdpi; Ydpi = o.Ydpi; }
        public void SetToDefaults() => SetTo(new DisplayMetrics());
    }

    public class TypedValue : Java.Lang.Object
    {
        public int Data { get; set; }
        public int ResourceId { get; set; }
        public DataType Type { get; set; }
        /// <summary>
        /// Returns Data as it stands; Android decodes Data as a packed complex dimension and
        /// converts it by its unit, as it also does in ComplexToDimensionPixelSize and
        /// ComplexToDimension.
        /// </summary>
        public float GetDimension(DisplayMetrics metrics) => Data;
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Px => value,
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            ComplexUnitType.Pt => value * metrics.Xdpi / 72f,
            ComplexUnitType.In => value * metrics.Xdpi,
            ComplexUnitType.Mm => value * metrics.Xdpi / 25.4f,
            _ => 0f
        };
        public static int ComplexToDimensionPixelSize(int data, DisplayMetrics metrics) => data;
        public static float ComplexToDimension(int data, DisplayMetrics metrics) => data;
    }
    public enum DataType { Null = 0, Reference = 1, Attribute = 2, String = 3, Float = 4, Dimension = 5, Fraction = 6, IntDec = 16, IntHex = 17, IntBoolean = 18, IntColorArgb8 = 28 }

    public static class Log
    {
        // the device may take the log lines; by default they go to standard error
        public static Action<string, string, string> Writer = (level, tag, msg) => Console.Error.WriteLine(level + "/" + tag + ": " + msg);
        static int Write(string level, string tag, string msg) { Writer?.Invoke(level, tag, msg); return msg?.Length ?? 0; }
        public static int Verbose(string tag, string msg) => Write("V", tag, msg);
        public static int Debug(string tag, string msg) => Write("D", tag, msg);
        public static int Info(string tag, string msg) => Write("I", tag, msg);
        public static int Warn(string tag, string msg) => Write("W", tag, msg);
        public static int Error(string tag, string msg) => Write("E", tag, msg);
        public static int Wtf(string tag, string msg) => Write("A", tag, msg);
        public static int Verbose(string tag, string format, params object[] args) => Verbose(tag, string.Format(format, args));
        public static int Debug(string tag, string format, params object[] args) => Debug(tag, string.Format(format, args));
        public static int Info(string tag, string format, params object[] args) => Info(tag, string.Format(format, args));
        public static int Warn(string tag, string format, params object[] args) => Warn(tag, string.Format(format, args));
        public static int Error(string tag, string format, params object[] args) => Error(tag, string.Format(format, args));
        public static int Error(string tag, Java.Lang.Throwable tr, string msg) => Error(tag, msg + "\n" + tr);
        public static int Debug(string tag, Java.Lang.Throwable tr, string msg) => Debug(tag, msg + "\n" + tr);
        public static int Warn(string tag, Java.Lang.Throwable tr, string msg) => Warn(tag, msg + "\n" + tr);
        public static string GetStackTraceString(Java.Lang.Throwable tr) => tr?.ToString() ?? "";
        /// <summary>
        /// Every tag and level counts as loggable here; Android checks the tag's configured level,
        /// which is INFO by default.
        /// </summary>
        public static bool IsLoggable(string tag, LogPriority level) => true;
    }
    public enum LogPriority { Verbose = 2, Debug = 3, Info = 4, Warn = 5, Error = 6, Assert = 7 }

    public class LruCache : Java.Lang.Object
    {
        readonly LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>> order = new LinkedList<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>();
        readonly Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>> map = new Dictionary<Java.Lang.Object, LinkedListNode<KeyValuePair<Java.Lang.Object, Java.Lang.Object>>>();
        int size;
        public LruCache(int maxSize) { MaxSize = maxSize; }
        public int MaxSize { get; private set; }
        public int Size() => size;
        public int HitCount { get; private set; }
        public int MissCount { get; private set; }
        protected virtual int SizeOf(Java.Lang.Object key, Java.Lang.Object value) => 1;
        protected virtual void EntryRemoved(bool evicted, Java.Lang.Object key, Java.Lang.Object oldValue, Java.Lang.Object newValue) { }
        protected virtual Java.Lang.Object Create(Java.Lang.Object key) => null;
        public Java.Lang.Object Get(Java.Lang.Object key)
        {
            lock (map)
            {
                if (map.TryGetValue(key, out var n)) { order.Remove(n); order.AddFirst(n); HitCount++; return n.Value.Value; }
                MissCount++;
            }
            var created = Create(key);
            if (created != null) Put(key, created);
            return created;
        }
        public Java.Lang.Object Put(Java.Lang.Object key, Java.Lang.Object value)
        {
            Java.Lang.Object previous = null;
            lock (map)
            {
                if (map.TryGetValue(key, out var old)) { previous = old.Value.Value; size -= SizeOf(key, previous); order.Remove(old); }
                var n = order.AddFirst(new KeyValuePair<Java.Lang.Object, Java.Lang.Object>(key, value));
                map[key] = n; size += SizeOf(key, value);
            }
            if (previous != null) EntryRemoved(false, key, previous, value);
            TrimToSize(MaxSize);
            return previous;
        }
        public Java.Lang.Object Remove(Java.Lang.Object key)
        {
            Java.Lang.Object previous = null;
            lock (map) { if (map.TryGetValue(key, out var n)) { previous = n.Value.Value; order.Remove(n); map.Remove(key); size -= SizeOf(key, previous); } }
            if (previous != null) EntryRemoved(false, key, previous, null);
            return previous;
        }
        public void TrimToSize(int maxSize)
        {
            while (true)
            {
                KeyValuePair<Java.Lang.Object, Java.Lang.Object> last;
                lock (map)
                {
                    if (size <= maxSize || order.Count == 0) return;
                    last = order.Last.Value; order.RemoveLast(); map.Remove(last.Key); size -= SizeOf(last.Key, last.Value);
                }
                EntryRemoved(true, last.Key, last.Value, null);
            }
        }
        public void EvictAll() => TrimToSize(-1);
    }

    public class SparseArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, Java.Lang.Object> map = new SortedDictionary<int, Java.Lang.Object>();
        public void Put(int key, Java.Lang.Object value) => map[key] = value;
        public Java.Lang.Object Get(int key) => map.TryGetValue(key, out var v) ? v : null;
        public void Remove(int key) => map.Remove(key);
        public int Size() => map.Count;
    }
    public class SparseArray<E> : Java.Lang.Object
    {
        readonly SortedDictionary<int, E> map = new SortedDictionary<int, E>();
        public void Put(int key, E value) => map[key] = value;
        public E Get(int key) => map.TryGetValue(key, out var v) ? v : default;
        public void Remove(int key) => map.Remove(key);
        public int Size() => map.Count;
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException() { }
        public AndroidException(string name) : base(name) { }
    }
    public class AndroidRuntimeException : Java.Lang.RuntimeException
    {
        public AndroidRuntimeException() { }
        public AndroidRuntimeException(string name) : base(name) { }
    }
    public static class Base64
    {
        /// <summary>
        /// The flags are ignored in these three methods: they use the standard alphabet with
        /// padding and no line breaks, so UrlSafe, NoPadding and NoWrap have no effect, and Default
        /// does not wrap encoded lines at 76 characters as Android does.
        /// </summary>
        public static byte[] Decode(string str, Base64Flags flags) => Convert.FromBase64String(str);
        public static string EncodeToString(byte[] input, Base64Flags flags) => Convert.ToBase64String(input);
        public static byte[] Encode(byte[] input, Base64Flags flags) => System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(input));
    }
    [Flags] public enum Base64Flags { Default = 0, NoPadding = 1, NoWrap = 2, Crlf = 4, UrlSafe = 8 }
}
