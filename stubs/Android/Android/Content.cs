// Stand-in for Mono.Android's Android.Content (contexts, intents, preferences).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Content
{
    /// <summary>
    /// Imitates the Android content layer on a desktop host: contexts keep files under a shared
    /// DataRoot folder, start activities, services and broadcasts through DeviceHost, and read
    /// preferences from in-memory stores kept per name that can be filled and persisted through the
    /// Load and Store hooks. Intents carry extras in a Bundle that is created on the first put.
    /// </summary>
    public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4 }
    [Flags] public enum Bind { None = 0, AutoCreate = 1 }

    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity", AlarmService = "alarm", ConnectivityService = "connectivity",
            InputMethodService = "input_method", LayoutInflaterService = "layout_inflater", LocationService = "location",
            NotificationService = "notification", PowerService = "power", TelephonyService = "phone", VibratorService = "vibrator",
            WifiService = "wifi", WindowService = "window", ClipboardService = "clipboard", AccountService = "account", AudioService = "audio",
            DisplayService = "display", KeyguardService = "keyguard", SearchService = "search", SensorService = "sensor", StorageService = "storage";

        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        // the device may set the folder where app-private files live
        public static string DataRoot { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lorsatra-data");
        public static string DefaultPackageName { get; set; } = "com.syvetor.partner.lorsatra";

        public virtual Context ApplicationContext => Android.App.Application.Context ?? this;
        public virtual string PackageName => DefaultPackageName;
        public virtual Resources Resources => Resources.System;
        public virtual Resources.Theme Theme => Resources.NewTheme();
        /// <summary>
        /// The body is empty, so the theme is never applied, whereas Android applies the given
        /// theme resource to the context.
        /// </summary>
        public virtual void SetTheme(int resid) { }
        public virtual AssetManager Assets => AssetManager.Instance;
        public virtual PackageManager PackageManager => PackageManager.Instance;
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual Java.Lang.ClassLoader ClassLoader => Java.Lang.ClassLoader.SystemClassLoader;
        public virtual ApplicationInfo ApplicationInfo => new ApplicationInfo { PackageName = PackageName };
        /// <summary>
        /// The folder sits under the static DataRoot, so every context and package shares it,
        /// whereas Android gives each app its own private data directory.
        /// </summary>
        public virtual Java.IO.File FilesDir => Dir("files");
        public virtual Java.IO.File CacheDir => Dir("cache");
        public virtual Java.IO.File ExternalCacheDir => Dir("external-cache");
        public virtual Java.IO.File GetExternalFilesDir(string type) => Dir(type == null ? "external-files" : System.IO.Path.Combine("external-files", type));
        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => Dir("app_" + name);
        public virtual Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Dir("databases"), name);
        static Java.IO.File Dir(string name) { var d = new Java.IO.File(DataRoot, name); d.Mkdirs(); return d; }
        public virtual System.IO.Stream OpenFileInput(string name) => System.IO.File.OpenRead(System.IO.Path.Combine(FilesDir.AbsolutePath, name));
        public virtual System.IO.Stream OpenFileOutput(string name, FileCreationMode mode) => new System.IO.FileStream(System.IO.Path.Combine(FilesDir.AbsolutePath, name), mode == FileCreationMode.Append ? System.IO.FileMode.Append : System.IO.FileMode.Create);
        public virtual bool DeleteFile(string name) => new Java.IO.File(FilesDir, name).Delete();
        public virtual string[] FileList() => System.IO.Directory.GetFiles(FilesDir.AbsolutePath).Select(System.IO.Path.GetFileName).ToArray();

        public virtual Java.Lang.Object GetSystemService(string name) => SystemServices.Get(this, name);
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);
        public virtual string GetString(int resId) => Resources.GetString(resId);
        public virtual string GetString(int resId, params Java.Lang.Object[] formatArgs) => Resources.GetString(resId, formatArgs);
        public virtual Java.Lang.ICharSequence GetText(int resId) => new Java.Lang.String(Resources.GetString(resId));
        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id);
        /// <summary>
        /// All four overloads ignore their arguments and return a fresh TypedArray, whereas Android
        /// resolves the requested attributes from the theme and attribute set.
        /// </summary>
        public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray();
        public TypedArray ObtainStyledAttributes(int resid, int[] attrs) => new TypedArray();
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => new TypedArray();
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray();

        public virtual void StartActivity(Intent intent) => DeviceHost.StartActivity(this, intent, -1);
        /// <summary>
        /// The options bundle is dropped, whereas Android applies it to the launch.
        /// </summary>
        public virtual void StartActivity(Intent intent, Bundle options) => DeviceHost.StartActivity(this, intent, -1);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual ComponentName StartService(Intent service) { DeviceHost.StartService(this, service); return service.Component; }
        /// <summary>
        /// This always returns true, whereas Android returns true only if a matching service was
        /// running.
        /// </summary>
        public virtual bool StopService(Intent service) => true;
        public virtual void SendBroadcast(Intent intent) => DeviceHost.SendBroadcast(this, intent);
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) => DeviceHost.RegisterReceiver(receiver, filter);
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => DeviceHost.UnregisterReceiver(receiver);
        /// <summary>
        /// Every permission is reported as granted, whereas Android checks the grants held by the
        /// app.
        /// </summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
        public virtual Permission CheckCallingOrSelfPermission(string permission) => Permission.Granted;
    }

    public class ContextWrapper : Context
    {
        Context baseContext;
        public ContextWrapper(Context context) { baseContext = context; }
        protected ContextWrapper() { }
        protected ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public Context BaseContext => baseContext;
        protected virtual void AttachBaseContext(Context @base) { baseContext = @base; }
        public override Resources Resources => baseContext != null ? baseContext.Resources : base.Resources;
    }

    public interface IDialogInterface : IJavaObject { void Cancel(); void Dismiss(); }
    public interface IDialogInterfaceOnClickListener : IJavaObject { void OnClick(IDialogInterface dialog, int which); }
    public interface IDialogInterfaceOnCancelListener : IJavaObject { void OnCancel(IDialogInterface dialog); }
    public interface IDialogInterfaceOnDismissListener : IJavaObject { void OnDismiss(IDialogInterface dialog); }
    public interface IDialogInterfaceOnShowListener : IJavaObject { void OnShow(IDialogInterface dialog); }
    public interface IDialogInterfaceOnKeyListener : IJavaObject { bool OnKey(IDialogInterface dialog, Keycode keyCode, KeyEvent e); }
    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000, SingleTop = 0x20000000, NewTask = 0x10000000, MultipleTask = 0x08000000, ClearTop = 0x04000000,
        ForwardResult = 0x02000000, PreviousIsTop = 0x01000000, ExcludeFromRecents = 0x00800000, BroughtToFront = 0x00400000,
        ResetTaskIfNeeded = 0x00200000, LaunchedFromHistory = 0x00100000, ClearWhenTaskReset = 0x00080000, NoUserAction = 0x00040000,
        ReorderToFront = 0x00020000, NoAnimation = 0x00010000, ClearTask = 0x00008000, TaskOnHome = 0x00004000, GrantReadUriPermission = 1
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionView = "android.intent.action.VIEW", ActionSend = "android.intent.action.SEND", ActionDial = "android.intent.action.DIAL",
            ActionCall = "android.intent.action.CALL", ActionMain = "android.intent.action.MAIN", ActionGetContent = "android.intent.action.GET_CONTENT",
            ActionPick = "android.intent.action.PICK", ActionSendto = "android.intent.action.SENDTO", ActionChooser = "android.intent.action.CHOOSER",
            ActionBootCompleted = "android.intent.action.BOOT_COMPLETED", ActionEdit = "android.intent.action.EDIT",
            CategoryBrowsable = "android.intent.category.BROWSABLE", CategoryLauncher = "android.intent.category.LAUNCHER",
            CategoryDefault = "android.intent.category.DEFAULT", CategoryOpenable = "android.intent.category.OPENABLE", CategoryHome = "android.intent.category.HOME",
            ExtraStream = "android.intent.extra.STREAM", ExtraText = "android.intent.extra.TEXT", ExtraSubject = "android.intent.extra.SUBJECT",
            ExtraEmail = "android.intent.extra.EMAIL", ExtraTitle = "android.intent.extra.TITLE", ExtraIntent = "android.intent.extra.INTENT",
            ExtraPhoneNumber = "android.intent.extra.PHONE_NUMBER", ExtraHtmlText = "android.intent.extra.HTML_TEXT";

        Bundle extras;
        readonly List<string> categories = new List<string>();
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); }
        public Intent(Context packageContext, Java.Lang.Class cls) : this(packageContext, cls.Type) { }
        public Intent(string action, Android.Net.Uri uri, Context packageContext, Type type) : this(packageContext, type) { Action = action; Data = uri; }
        public Intent(Intent o)
        {
            Action = o.Action; Data = o.Data; Type = o.Type; Flags = o.Flags; Component = o.Component; Package = o.Package;
            categories.AddRange(o.categories); if (o.extras != null) extras = new Bundle(o.extras);
        }
        public Intent(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        public ComponentName Component { get; set; }
        public string Package { get; set; }
        public ICollection<string> Categories => categories;
        public Bundle Extras => extras == null ? null : new Bundle(extras);
        public string DataString => Data?.ToString();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = new ComponentName(packageContext, type); return this; }
        public Intent SetClassName(string packageName, string className) { Component = new ComponentName(packageName, className); return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        public bool HasCategory(string category) => categories.Contains(category);
        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).PutExtra(ExtraIntent, target).PutExtra(ExtraTitle, title);
        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        Bundle Ex => extras ??= new Bundle();
        public bool HasExtra(string name) => extras != null && extras.ContainsKey(name);
        public void RemoveExtra(string name) => extras?.Remove(name);
        public Intent PutExtras(Bundle b) { Ex.PutAll(b); return this; }
        public Intent PutExtras(Intent src) { if (src.extras != null) Ex.PutAll(src.extras); return this; }
        public Intent ReplaceExtras(Bundle b) { extras = b == null ? null : new Bundle(b); return this; }
        public Intent PutExtra(string name, string value) { Ex.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { Ex.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { Ex.PutLong(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Ex.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, double value) { Ex.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { Ex.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Ex.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Ex.PutParcelable(name, value); return this; }
        public Intent PutExtra(string name, Java.IO.ISerializable value) { Ex.PutSerializable(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Ex.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, int[] value) { Ex.PutIntArray(name, value); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { Ex.PutStringArrayList(name, value); return this; }
        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => extras == null ? defaultValue : extras.GetDouble(name, defaultValue);
        public float GetFloatExtra(string name, float defaultValue) => extras == null ? defaultValue : extras.GetFloat(name, defaultValue);
        public Bundle GetBundleExtra(string name) => extras?.GetBundle(name);
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.GetParcelable(name);
        public Java.IO.ISerializable GetSerializableExtra(string name) => extras?.GetSerializable(name);
        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);
        public int[] GetIntArrayExtra(string name) => extras?.GetIntArray(name);
        public IList<string> GetStringArrayListExtra(string name) => extras?.GetStringArrayList(name);
        /// <summary>
        /// This returns the intent itself, so it is never null, whereas Android returns the
        /// matching component or null when no activity can handle the intent.
        /// </summary>
        public Intent ResolveActivity(PackageManager pm) => this;
        public override string ToString() => "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "") + (Component != null ? "cmp=" + Component.ClassName + " " : "") + (extras != null ? "(has extras) " : "") + "}";
    }

    public class ComponentName : Java.Lang.Object, IParcelable
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context pkg, Type cls) { PackageName = pkg?.PackageName ?? Context.DefaultPackageName; ClassName = cls.FullName; ComponentType = cls; }
        public ComponentName(Context pkg, string cls) { PackageName = pkg?.PackageName ?? Context.DefaultPackageName; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        /// <summary>
        /// The full class name is returned, whereas Android shortens it to a leading dot when it
        /// starts with the package name.
        /// </summary>
        public string ShortClassName => ClassName;
        // the .NET type when the component was named by type (the host creates it)
        public Type ComponentType { get; }
        public string FlattenToString() => PackageName + "/" + ClassName;
        public static ComponentName UnflattenFromString(string str)
        {
            int i = str?.IndexOf('/') ?? -1;
            if (i < 0) return null;
            string cls = str.Substring(i + 1);
            return new ComponentName(str.Substring(0, i), cls.StartsWith(".") ? str.Substring(0, i) + cls : cls);
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { actions.Add(action); }
        public void AddAction(string action) => actions.Add(action);
        public bool HasAction(string action) => actions.Contains(action);
        public IList<string> Actions => actions;
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        protected BroadcastReceiver() { }
        protected BroadcastReceiver(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentSender : Java.Lang.Object
    {
        public class SendIntentException : Android.Util.AndroidException
        {
            public SendIntentException() { }
            public SendIntentException(string message) : base(message) { }
        }
    }
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }

    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        // the device may answer content Uris; by default file Uris are opened
        public static Func<Android.Net.Uri, System.IO.Stream> Opener { get; set; }
        /// <summary>
        /// Only the Opener hook and file Uris are served, whereas Android also opens content and
        /// android.resource Uris through their providers.
        /// </summary>
        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            var s = Opener?.Invoke(uri);
            if (s != null) return s;
            if (uri?.Scheme == "file") return System.IO.File.OpenRead(uri.Path);
            throw new Java.IO.FileNotFoundException("No content provider: " + uri);
        }
        /// <summary>
        /// This always returns null, whereas Android asks the content provider for the MIME type.
        /// </summary>
        public string GetType(Android.Net.Uri uri) => null;
    }

    public class ContentValues : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public void Put(string key, string value) => values[key] = value;
        public void Put(string key, int value) => values[key] = value;
        public void Put(string key, long value) => values[key] = value;
    }

    public class ClipData : Java.Lang.Object
    {
        public string Label { get; }
        public string Text { get; }
        ClipData(string label, string text) { Label = label; Text = text; }
        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);
    }
    public class ClipboardManager : Java.Lang.Object
    {
        public ClipData PrimaryClip { get; set; }
        public bool HasPrimaryClip => PrimaryClip != null;
    }

    public interface ISharedPreferences : IJavaObject
    {
        IDictionary<string, object> All { get; }
        bool Contains(string key);
        ISharedPreferencesEditor Edit();
        bool GetBoolean(string key, bool defValue);
        float GetFloat(string key, float defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        string GetString(string key, string defValue);
        ICollection<string> GetStringSet(string key, ICollection<string> defValues);
        void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
        void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener listener);
    }
    public interface ISharedPreferencesEditor : IJavaObject
    {
        void Apply();
        ISharedPreferencesEditor Clear();
        bool Commit();
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values);
        ISharedPreferencesEditor Remove(string key);
    }
    public interface ISharedPreferencesOnSharedPreferenceChangeListener : IJavaObject
    {
        void OnSharedPreferenceChanged(ISharedPreferences sharedPreferences, string key);
    }

    // In-memory preferences, one store per name; the device may persist them through Store.
    public class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> byName = new Dictionary<string, SharedPreferences>();
        public static Action<string, IDictionary<string, object>> Store { get; set; }
        public static Func<string, IDictionary<string, object>> Load { get; set; }
        public static SharedPreferences Get(string name)
        {
            lock (byName)
            {
                if (!byName.TryGetValue(name ?? "", out var p))
                {
                    byName[name ?? ""] = p = new SharedPreferences(name ?? "");
                    var saved = Load?.Invoke(p.Name);
                    if (saved != null) foreach (var kv in saved) p.values[kv.Key] = kv.Value;
                }
                return p;
            }
        }
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly List<ISharedPreferencesOnSharedPreferenceChangeListener> listeners = new List<ISharedPreferencesOnSharedPreferenceChangeListener>();
        public string Name { get; }
        SharedPreferences(string name) { Name = name; }
        public IDictionary<string, object> All { get { lock (values) return new Dictionary<string, object>(values); } }
        public bool Contains(string key) { lock (values) return values.ContainsKey(key); }
        /// <summary>
        /// A stored value of another type yields the default, whereas Android throws
        /// ClassCastException.
        /// </summary>
        T Read<T>(string key, T def) { lock (values) return values.TryGetValue(key, out var v) && v is T t ? t : def; }
        public bool GetBoolean(string key, bool defValue) => Read(key, defValue);
        public float GetFloat(string key, float defValue) => Read(key, defValue);
        public int GetInt(string key, int defValue) => Read(key, defValue);
        public long GetLong(string key, long defValue) => Read(key, defValue);
        public string GetString(string key, string defValue) => Read(key, defValue);
        public ICollection<string> GetStringSet(string key, ICollection<string> defValues) => Read(key, defValues);
        public ISharedPreferencesEditor Edit() => new Editor(this);
        public void RegisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l) => listeners.Add(l);
        public void UnregisterOnSharedPreferenceChangeListener(ISharedPreferencesOnSharedPreferenceChangeListener l) => listeners.Remove(l);

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new Dictionary<string, object>();
            readonly HashSet<string> removed = new HashSet<string>();
            bool clear;
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutString(string key, string value) => value == null ? Remove(key) : Put(key, value);
            public ISharedPreferencesEditor PutStringSet(string key, ICollection<string> values) => values == null ? Remove(key) : Put(key, new List<string>(values));
            public ISharedPreferencesEditor Remove(string key) { removed.Add(key); changes.Remove(key); return this; }
            public ISharedPreferencesEditor Clear() { clear = true; return this; }
            /// <summary>
            /// The write happens at once on the calling thread, whereas Android commits to memory
            /// right away and writes to disk in the background.
            /// </summary>
            public void Apply() => Commit();
            /// <summary>
            /// This always returns true, whereas Android returns false when writing to storage
            /// fails.
            /// </summary>
            public bool Commit()
            {
                IDictionary<string, object> snapshot;
                lock (prefs.values)
                {
                    if (clear) prefs.values.Clear();
                    foreach (var k in removed) prefs.values.Remove(k);
                    foreach (var kv in changes) prefs.values[kv.Key] = kv.Value;
                    snapshot = new Dictionary<string, object>(prefs.values);
                }
                Store?.Invoke(prefs.Name, snapshot);
                // A listener is told about every key that was put or removed in this edit, even if
                // its value did not change, whereas Android reports only keys that actually
                // changed.
                foreach (var l in prefs.listeners.ToArray()) foreach (var k in changes.Keys.Concat(removed)) l.OnSharedPreferenceChanged(prefs, k);
                return true;
            }
        }
    }
}
