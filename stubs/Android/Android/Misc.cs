// Stand-in for Mono.Android's smaller namespaces: Android.Net(.Wifi), Android.Locations, Android.Media(.Midi), Android.Provider,
// Android.Accounts, Android.Service.CarrierMessaging, Android.Views.InputMethods, Android.Telephony, the system services, Android.Manifest.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object, IParcelable, IComparable
    {
        public static readonly Uri Empty = Parse("");
        public abstract string Scheme { get; }
        public abstract string Host { get; }
        public abstract string Path { get; }
        public abstract string Query { get; }
        public abstract string Fragment { get; }
        public abstract int Port { get; }
        public abstract string Authority { get; }
        public abstract string SchemeSpecificPart { get; }
        public abstract IList<string> PathSegments { get; }
        public string LastPathSegment => PathSegments.Count > 0 ? PathSegments[PathSegments.Count - 1] : null;
        public bool IsAbsolute => Scheme != null;
        public abstract string GetQueryParameter(string key);
        public int CompareTo(object obj) => string.CompareOrdinal(ToString(), obj?.ToString());
        public static Uri Parse(string uriString) => new StringUri(uriString ?? throw new Java.Lang.NullPointerException("uriString"));
        public static Uri FromFile(Java.IO.File file) => Parse("file://" + file.AbsolutePath);
        public static Uri FromParts(string scheme, string ssp, string fragment) => Parse(scheme + ":" + ssp + (fragment != null ? "#" + fragment : ""));
        public static string Encode(string s) => global::System.Uri.EscapeDataString(s ?? "");
        public static string Decode(string s) => global::System.Uri.UnescapeDataString(s ?? "");
        public override bool Equals(object o) => o is Uri u && u.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
        public Builder BuildUpon() => new Builder(ToString());
        public sealed class Builder : Java.Lang.Object
        {
            string text;
            public Builder() { text = ""; }
            internal Builder(string t) { text = t; }
            /// <summary>
            /// Unlike Android's Uri.Builder, which keeps each part separately and joins them on
            /// Build, this stub edits one string in call order, so Scheme must come before
            /// Authority.
            /// </summary>
            public Builder Scheme(string scheme) { text = scheme + "://" + text; return this; }
            public Builder Authority(string authority) { text += authority; return this; }
            public Builder AppendPath(string seg) { text = text.TrimEnd('/') + "/" + Encode(seg); return this; }
            public Builder AppendQueryParameter(string key, string value) { text += (text.Contains("?") ? "&" : "?") + Encode(key) + "=" + Encode(value); return this; }
            public Uri Build() => Parse(text);
        }

        sealed class StringUri : Uri
        {
            readonly string text;
            readonly global::System.Uri parsed;
            public StringUri(string s) { text = s; global::System.Uri.TryCreate(s, UriKind.Absolute, out parsed); }
            public override string Scheme { get { int i = text.IndexOf(':'); return i > 0 && text.IndexOf('/') is int j && (j < 0 || j > i) ? text.Substring(0, i) : null; } }
            public override string Host => parsed?.Host is string h && h.Length > 0 ? h : null;
            public override string Path => parsed != null ? (parsed.IsFile ? parsed.LocalPath : Decode(parsed.AbsolutePath)) : text.Split('?', '#')[0];
            public override string Query => parsed != null && parsed.Query.Length > 1 ? Decode(parsed.Query.Substring(1)) : null;
            public override string Fragment => parsed != null && parsed.Fragment.Length > 1 ? Decode(parsed.Fragment.Substring(1)) : null;
            public override int Port => parsed == null || parsed.IsDefaultPort ? -1 : parsed.Port;
            public override string Authority => parsed?.Authority;
            public override string SchemeSpecificPart { get { int i = text.IndexOf(':'); return Decode((i < 0 ? text : text.Substring(i + 1)).Split('#')[0]); } }
            public override IList<string> PathSegments => Array.ConvertAll((Path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries), Decode);
            public override string GetQueryParameter(string key)
            {
                if (parsed == null || parsed.Query.Length < 2) return null;
                foreach (var pair in parsed.Query.Substring(1).Split('&'))
                {
                    int i = pair.IndexOf('=');
                    if (Decode(i < 0 ? pair : pair.Substring(0, i)) == key) return i < 0 ? "" : Decode(pair.Substring(i + 1).Replace('+', ' '));
                }
                return null;
            }
            public override string ToString() => text;
        }
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        // the device may say the network is down; by default it is up
        public static bool Connected { get; set; } = true;
        public NetworkInfo ActiveNetworkInfo => Connected ? new NetworkInfo() : null;
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) => new NetworkInfo { Type = networkType };
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
    }
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Ethernet = 9 }
    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => ConnectivityManager.Connected;
        public bool IsConnectedOrConnecting => ConnectivityManager.Connected;
        public bool IsAvailable => ConnectivityManager.Connected;
        public ConnectivityType Type { get; internal set; } = ConnectivityType.Wifi;
        public string TypeName => Type.ToString().ToUpperInvariant();
    }
}

namespace Android.Net.Wifi
{
    public class WifiManager : Java.Lang.Object
    {
        public bool IsWifiEnabled => true;
        public WifiInfo ConnectionInfo => new WifiInfo();
    }
    public class WifiInfo : Java.Lang.Object
    {
        public string MacAddress => "02:00:00:00:00:00";
        public string SSID => "<unknown ssid>";
        public int IpAddress => 0;
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object, IParcelable
    {
        public Location(string provider) { Provider = provider; }
        /// <summary>
        /// The real copy constructor copies every field; this one leaves Altitude, Bearing and
        /// Speed at zero.
        /// </summary>
        public Location(Location l) { Provider = l.Provider; Latitude = l.Latitude; Longitude = l.Longitude; Accuracy = l.Accuracy; Time = l.Time; }
        public string Provider { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Altitude { get; set; }
        public float Accuracy { get; set; }
        public float Bearing { get; set; }
        public float Speed { get; set; }
        public long Time { get; set; }
        public bool HasAccuracy => Accuracy > 0;
        public float DistanceTo(Location dest) { var r = new float[1]; DistanceBetween(Latitude, Longitude, dest.Latitude, dest.Longitude, r); return r[0]; }
        /// <summary>
        /// Android measures on the WGS84 ellipsoid, while this stub uses a spherical haversine
        /// formula, so results can differ slightly from the device.
        /// </summary>
        public static void DistanceBetween(double startLatitude, double startLongitude, double endLatitude, double endLongitude, float[] results)
        {
            const double R = 6371008.8;
            double p1 = startLatitude * Math.PI / 180, p2 = endLatitude * Math.PI / 180, dp = p2 - p1, dl = (endLongitude - startLongitude) * Math.PI / 180;
            double a = Math.Sin(dp / 2) * Math.Sin(dp / 2) + Math.Cos(p1) * Math.Cos(p2) * Math.Sin(dl / 2) * Math.Sin(dl / 2);
            results[0] = (float)(R * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a)));
        }
    }
    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps", NetworkProvider = "network", PassiveProvider = "passive";
        // the device may give a location; by default none is known
        public static Location LastKnown { get; set; }
        public Location GetLastKnownLocation(string provider) => LastKnown;
        /// <summary>
        /// The provider argument is ignored; any provider counts as enabled once LastKnown is set,
        /// whereas Android reports each provider's own setting.
        /// </summary>
        public bool IsProviderEnabled(string provider) => LastKnown != null;
        /// <summary>
        /// Android registers the listener and later calls OnLocationChanged; here nothing is
        /// stored, so no listener is ever called.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener) { }
        public void RemoveUpdates(ILocationListener listener) { }
    }
    public interface ILocationListener : IJavaObject
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, [GeneratedEnum] Availability status, Bundle extras);
    }
    public enum Availability { OutOfService = 0, TemporarilyUnavailable = 1, Available = 2 }
    public class Address : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Locality { get; set; }
        public string CountryName { get; set; }
        public string GetAddressLine(int index) => null;
    }
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Context context) { }
        public Geocoder(Context context, Java.Util.Locale locale) { }
        /// <summary>
        /// On a device this is true when a geocoding backend is installed; the stub always says
        /// false, and both lookups below always return empty lists.
        /// </summary>
        public static bool IsPresent => false;
        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => new List<Address>();
        public IList<Address> GetFromLocationName(string locationName, int maxResults) => new List<Address>();
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        /// <summary>
        /// The resource id is ignored, Start plays nothing and IsPlaying stays false, unlike
        /// Android, which plays the resource.
        /// </summary>
        public static MediaPlayer Create(Context context, int resid) => new MediaPlayer();
        public void Start() { }
        public void Stop() { }
        public void Release() { }
        public bool IsPlaying => false;
    }
    public class RingtoneManager : Java.Lang.Object
    {
        /// <summary>
        /// Android gives a different default sound for each type; this stub returns the
        /// notification sound whatever type is asked for.
        /// </summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/notification_sound");
    }
    [Flags] public enum RingtoneType { Ringtone = 1, Notification = 2, Alarm = 4, All = 7 }
    public class AudioManager : Java.Lang.Object { public RingerMode RingerMode { get; set; } = RingerMode.Normal; }
    public enum RingerMode { Silent = 0, Vibrate = 1, Normal = 2 }
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";
        public ExifInterface(string filename) { }
        public ExifInterface(System.IO.Stream stream) { }
        /// <summary>
        /// The file or stream is never read, so every tag is missing: the default comes back here
        /// and GetAttribute gives null.
        /// </summary>
        public int GetAttributeInt(string tag, int defaultValue) => defaultValue;
        public string GetAttribute(string tag) => null;
    }
}

namespace Android.Media.Midi
{
    public class MidiManager : Java.Lang.Object { }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionSettings = "android.settings.SETTINGS", ActionWirelessSettings = "android.settings.WIRELESS_SETTINGS",
            ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS", ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS",
            ActionWifiSettings = "android.settings.WIFI_SETTINGS", ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS";
        public static class Secure
        {
            public const string AndroidId = "android_id";
            // the device's id (the device may set it)
            public static string DeviceAndroidId { get; set; } = "0123456789abcdef";
            /// <summary>
            /// Only android_id gets an answer; any other name gives null, whereas Android reads the
            /// named secure setting.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => name == AndroidId ? DeviceAndroidId : null;
        }
        public static class System
        {
            /// <summary>
            /// Every system setting reads as null here, while Android returns the stored value.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name) => null;
        }
    }
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE", ExtraOutput = "output";
        public static class Images
        {
            public static class Media
            {
                public static readonly Android.Net.Uri ExternalContentUri = Android.Net.Uri.Parse("content://media/external/images/media");
                public static Android.Graphics.Bitmap GetBitmap(ContentResolver cr, Android.Net.Uri url) => Android.Graphics.BitmapFactory.DecodeStream(cr.OpenInputStream(url));
            }
        }
    }
}

namespace Android.Accounts
{
    public class Account : Java.Lang.Object, IParcelable
    {
        public Account(string name, string type) { Name = name; Type = type; }
        public string Name { get; }
        public string Type { get; }
    }
    public class AccountManager : Java.Lang.Object
    {
        static readonly AccountManager instance = new AccountManager();
        // the device may add accounts; by default there are none
        public static readonly List<Account> DeviceAccounts = new List<Account>();
        public static AccountManager Get(Context context) => instance;
        public Account[] GetAccounts() => DeviceAccounts.ToArray();
        public Account[] GetAccountsByType(string type) => DeviceAccounts.FindAll(a => a.Type == type).ToArray();
    }
}

namespace Android.Service.CarrierMessaging
{
    public abstract class CarrierMessagingService : Android.App.Service { }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId => null;
        public string NetworkOperatorName => "";
        public string NetworkCountryIso => "";
        public string SimCountryIso => "";
        public string Line1Number => null;
        public string SimSerialNumber => null;
        public string SubscriberId => null;
    }
}

namespace Android.Views.InputMethods
{
    [Flags]
    public enum ImeAction { ImeNull = 0, Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7, ImeMaskAction = 255, ImeFlagNoExtractUi = 268435456, ImeFlagNoFullscreen = 33554432 }
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
    [Flags] public enum ShowSoftInputFlags { None = 0, Implicit = 1, Forced = 2 }
    public class InputMethodManager : Java.Lang.Object
    {
        public bool IsSoftInputShown { get; private set; }
        public bool IsActive => true;
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) { bool was = IsSoftInputShown; IsSoftInputShown = false; return was; }
        public bool ShowSoftInput(View view, ShowSoftInputFlags flags) { IsSoftInputShown = true; return true; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsSoftInputShown = !IsSoftInputShown;
        public bool IsActiveFor(View view) => true;
        public void RestartInput(View view) { }
    }
}

namespace Android.Content
{
    // What GetSystemService answers, one object per service name.
    internal static class SystemServices
    {
        static readonly Dictionary<string, Java.Lang.Object> services = new Dictionary<string, Java.Lang.Object>();
        public static Java.Lang.Object Get(Context context, string name)
        {
            lock (services)
            {
                if (services.TryGetValue(name, out var s)) return s;
                s = name switch
                {
                    Context.ActivityService => new Android.App.ActivityManager(),
                    Context.ConnectivityService => new Android.Net.ConnectivityManager(),
                    Context.InputMethodService => new Android.Views.InputMethods.InputMethodManager(),
                    Context.NotificationService => new Android.App.NotificationManager(),
                    Context.VibratorService => new Vibrator(),
                    Context.WindowService => new WindowManagerImpl(),
                    Context.PowerService => new PowerManager(),
                    Context.LocationService => new Android.Locations.LocationManager(),
                    Context.WifiService => new Android.Net.Wifi.WifiManager(),
                    Context.TelephonyService => new Android.Telephony.TelephonyManager(),
                    Context.ClipboardService => new ClipboardManager(),
                    Context.AudioService => new Android.Media.AudioManager(),
                    Context.LayoutInflaterService => LayoutInflater.From(context),
                    _ => null
                };
                if (s != null && name != Context.LayoutInflaterService) services[name] = s;
                return s;
            }
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION", AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION",
                GetAccounts = "android.permission.GET_ACCOUNTS", ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE",
                WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE", ReadPhoneState = "android.permission.READ_PHONE_STATE",
                Camera = "android.permission.CAMERA", CallPhone = "android.permission.CALL_PHONE", Internet = "android.permission.INTERNET",
                AccessNetworkState = "android.permission.ACCESS_NETWORK_STATE", Vibrate = "android.permission.VIBRATE", ReadContacts = "android.permission.READ_CONTACTS";
        }
    }
}
