// Stand-in for Mono.Android's Android.OS (bundles, handlers, build info).
using System;
using System.Collections.Generic;
using Android.Runtime;
using Android.App;

namespace Android.OS
{
    public interface IParcelable : IJavaObject { }
    public interface IParcelableCreator : IJavaObject { }
    public interface IBinder : IJavaObject { }
    public class Binder : Java.Lang.Object, IBinder { }

    public sealed class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> map = new Dictionary<string, object>();
        public Bundle() { }
        public Bundle(Bundle b) { if (b != null) foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        public bool IsEmpty => map.Count == 0;
        public int Size() => map.Count;
        public ICollection<string> KeySet() => map.Keys;
        public bool ContainsKey(string key) => key != null && map.ContainsKey(key);
        public void Remove(string key) => map.Remove(key);
        public void Clear() => map.Clear();
        public void PutAll(Bundle b) { if (b != null) foreach (var kv in b.map) map[kv.Key] = kv.Value; }
        public Java.Lang.Object Get(string key) => map.TryGetValue(key, out var v) ? v as Java.Lang.Object ?? ToJava(v) : null;
        static Java.Lang.Object ToJava(object v) => v switch { null => null, string s => s, int i => i, long l => l, bool b => b, _ => new Java.Lang.String(v.ToString()) };
        T Read<T>(string key, T def) => key != null && map.TryGetValue(key, out var v) && v is T t ? t : def;
        public void PutInt(string key, int value) => map[key] = value;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public void PutLong(string key, long value) => map[key] = value;
        public long GetLong(string key) => Read(key, 0L);
        public long GetLong(string key, long defaultValue) => Read(key, defaultValue);
        public void PutDouble(string key, double value) => map[key] = value;
        public double GetDouble(string key) => Read(key, 0d);
        public double GetDouble(string key, double defaultValue) => Read(key, defaultValue);
        public void PutFloat(string key, float value) => map[key] = value;
        public float GetFloat(string key) => Read(key, 0f);
        public float GetFloat(string key, float defaultValue) => Read(key, defaultValue);
        public void PutBoolean(string key, bool value) => map[key] = value;
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public void PutString(string key, string value) => map[key] = value;
        public string GetString(string key) => Read<string>(key, null);
        public string GetString(string key, string defaultValue) => Read(key, defaultValue);
        public void PutStringArrayList(string key, IList<string> value) => map[key] = value;
        public IList<string> GetStringArrayList(string key) => Read<IList<string>>(key, null);
        public void PutStringArray(string key, string[] value) => map[key] = value;
        public string[] GetStringArray(string key) => Read<string[]>(key, null);
        public void PutIntArray(string key, int[] value) => map[key] = value;
        public int[] GetIntArray(string key) => Read<int[]>(key, null);
        public void PutBundle(string key, Bundle value) => map[key] = value;
        public Bundle GetBundle(string key) => Read<Bundle>(key, null);
        public void PutParcelable(string key, IParcelable value) => map[key] = value;
        public Java.Lang.Object GetParcelable(string key) => Read<Java.Lang.Object>(key, null);
        public void PutSerializable(string key, Java.IO.ISerializable value) => map[key] = value;
        public Java.IO.ISerializable GetSerializable(string key) => Read<Java.IO.ISerializable>(key, null);
        internal void PutRaw(string key, object value) => map[key] = value;
        public override string ToString() => "Bundle[" + string.Join(", ", map) + "]";
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
        /// <summary>
        /// Gives MainLooper on every thread in this stub, while Android gives null on a thread that
        /// has no looper.
        /// </summary>
        public static Looper MyLooper() => MainLooper;
        public static void Prepare() { }
        /// <summary>
        /// Prepare and Loop do nothing here; on Android, Loop runs the thread's message queue and
        /// returns only when the looper quits.
        /// </summary>
        public static void Loop() { }
        public Java.Lang.Thread Thread => null;
    }

    public class Message : Java.Lang.Object
    {
        public int What { get; set; }
        public int Arg1 { get; set; }
        public int Arg2 { get; set; }
        public Java.Lang.Object Obj { get; set; }
        public Bundle Data { get; set; } = new Bundle();
        public Handler Target { get; set; }
        public static Message Obtain() => new Message();
        public static Message Obtain(Handler h, int what) => new Message { Target = h, What = what };
        public void SendToTarget() => Target?.SendMessage(this);
    }

    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// The looper is ignored: every handler here posts through DeviceHost, where Android runs
        /// the handler's work on the given looper's thread.
        /// </summary>
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { callback = handler; }
        public Handler(Looper looper, Action<Message> handler) { callback = handler; }
        public Handler(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        readonly Action<Message> callback;
        public Looper Looper => Looper.MainLooper;
        public virtual void HandleMessage(Message msg) => callback?.Invoke(msg);
        public virtual void DispatchMessage(Message msg) => HandleMessage(msg);
        public bool Post(Action action) { DeviceHost.Post(action, 0); return true; }
        public bool Post(Java.Lang.IRunnable r) => Post(r.Run);
        public bool PostDelayed(Action action, long delayMillis) { DeviceHost.Post(action, delayMillis); return true; }
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => PostDelayed(r.Run, delayMillis);
        public bool SendMessage(Message msg) { msg.Target = this; DeviceHost.Post(() => DispatchMessage(msg), 0); return true; }
        public bool SendEmptyMessage(int what) => SendMessage(new Message { What = what });
        public bool SendMessageDelayed(Message msg, long delayMillis) { msg.Target = this; DeviceHost.Post(() => DispatchMessage(msg), delayMillis); return true; }
        public Message ObtainMessage() => new Message { Target = this };
        public Message ObtainMessage(int what) => new Message { Target = this, What = what };
        public void RemoveCallbacks(Action action) => DeviceHost.RemovePosted(action);
        /// <summary>
        /// Does nothing here, so a runnable posted with Post(IRunnable) still runs; Android removes
        /// its pending posts.
        /// </summary>
        public void RemoveCallbacks(Java.Lang.IRunnable r) { }
        /// <summary>
        /// These two do nothing here, unlike Android, which drops the matching pending messages and
        /// callbacks.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) { }
        public void RemoveMessages(int what) { }
    }

    public abstract class CountDownTimer : Java.Lang.Object
    {
        readonly long millisInFuture, countDownInterval;
        long startedAt; bool cancelled;
        protected CountDownTimer(long millisInFuture, long countDownInterval) { this.millisInFuture = millisInFuture; this.countDownInterval = countDownInterval; }
        protected CountDownTimer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public abstract void OnTick(long millisUntilFinished);
        public abstract void OnFinish();
        public CountDownTimer Start()
        {
            cancelled = false;
            startedAt = Java.Lang.JavaSystem.CurrentTimeMillis();
            Step();
            return this;
        }
        void Step()
        {
            if (cancelled) return;
            long left = millisInFuture - (Java.Lang.JavaSystem.CurrentTimeMillis() - startedAt);
            if (left <= 0) { OnFinish(); return; }
            OnTick(left);
            DeviceHost.Post(Step, Math.Min(left, countDownInterval));
        }
        public void Cancel() => cancelled = true;
    }

    public enum BuildVersionCodes
    {
        Base = 1, Base11 = 2, Cupcake = 3, Donut = 4, Eclair = 5, Eclair01 = 6, EclairMr1 = 7, Froyo = 8, Gingerbread = 9, GingerbreadMr1 = 10,
        Honeycomb = 11, HoneycombMr1 = 12, HoneycombMr2 = 13, IceCreamSandwich = 14, IceCreamSandwichMr1 = 15, JellyBean = 16, JellyBeanMr1 = 17,
        JellyBeanMr2 = 18, Kitkat = 19, KitkatWatch = 20, Lollipop = 21, LollipopMr1 = 22, M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29
    }

    /// <summary>
    /// These values are settable properties with fixed defaults; on Android they are read-only
    /// fields filled from the device.
    /// </summary>
    public static class Build
    {
        public static string Model { get; set; } = "LorsaTra text device";
        public static string Manufacturer { get; set; } = "stand-in";
        public static string Brand { get; set; } = "stand-in";
        public static string Device { get; set; } = "device";
        public static string Product { get; set; } = "device";
        public static string Tags { get; set; } = "release-keys";
        public static string Serial { get; set; } = "0";
        public static string Fingerprint { get; set; } = "stand-in";
        public static string Hardware { get; set; } = "stand-in";
        public static string Board { get; set; } = "stand-in";
        public static string Bootloader { get; set; } = "stand-in";
        public static string Host { get; set; } = "stand-in";
        public static string Id { get; set; } = "stand-in";
        public static class VERSION
        {
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
            public static int Sdk => (int)SdkInt;
            public static string Release { get; set; } = "10";
            public static string Codename { get; set; } = "REL";
            public static string Incremental { get; set; } = "0";
        }
    }

    public static class Environment
    {
        public static string MediaMounted => "mounted";
        public static string ExternalStorageState { get; set; } = "mounted";
        public static string DirectoryPictures => "Pictures";
        public static string DirectoryDownloads => "Download";
        /// <summary>
        /// Points to a folder under the host's temp directory rather than the device's shared
        /// storage.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "lorsatra-sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }

    public class Vibrator : Java.Lang.Object
    {
        /// <summary>
        /// Reports no vibrator and ignores Vibrate and Cancel, where Android drives the device's
        /// vibrator.
        /// </summary>
        public bool HasVibrator => false;
        public void Vibrate(long milliseconds) { }
        public void Cancel() { }
    }

    public class PowerManager : Java.Lang.Object { public bool IsScreenOn => true; public bool IsInteractive => true; }

    public static class Process
    {
        public static int MyPid() => System.Environment.ProcessId;
        /// <summary>
        /// Does nothing here; Android ends the process with that id.
        /// </summary>
        public static void KillProcess(int pid) { }
    }

    public abstract class AsyncTask : Java.Lang.Object { }

    public class OperationCanceledException : Java.Lang.RuntimeException { }
}
