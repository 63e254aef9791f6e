/*
 * Answers the backend's platform questions from Android APIs: device identifiers, emulator traces,
 * OS and package build data, network state, and image sizes derived from the screen width. Most
 * values are read again from the application context on each access. The exceptions are the IMEI
 * list, which is cached once filled, the advertising values that AdInfoInitiate stores, and the
 * network receiver, which is kept in a static field and registered once. Identifier getters that
 * can throw log a warning and return null instead.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.Net.Wifi;
using Android.OS;
using Android.Provider;
using Android.Telephony;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;
using BackendLibrary.PlatformConfiguration;
using BackendLibrary.UtilsFolder;
using Frontend.Helpers;
using Frontend.Utils.Security;
using TorriDor.Configuration;

namespace Frontend
{
    /// <summary>
    /// Android side of the platform configuration: device, screen, network, build and partner values for the backend
    /// </summary>
    public class LpPlatformConfiguration : IPlatformConfiguration
    {
        /// <summary>
        /// Always the application context, so nothing here holds on to an activity.
        /// </summary>
        private static Context Context => Application.Context;

        private List<string> _imeiList;

        #region Device

        public string DeviceId
        {
            get
            {
                try
                {
                    // Any exception from the telephony service is logged and turned into null.
                    return TelephonyManager?.DeviceId;
                }
                catch (Exception e)
                {
                    LpLogger.LOG_W("Cant get device id", e);
                    return null;
                }
            }
        }

        public List<string> ImeiList
        {
            get
            {
                // Filled lazily with the single DeviceId once one is available. If DeviceId is
                // null or empty, the getter returns null and tries again on the next read. A list
                // set from outside replaces it.
                if (_imeiList == null && !string.IsNullOrEmpty(DeviceId))
                    _imeiList = new List<string> { DeviceId };
                return _imeiList;
            }
            set { _imeiList = value; }
        }

        public string DeviceIdAndroid => Settings.Secure.GetString(Context.ContentResolver, Settings.Secure.AndroidId);

        public string AndroidFingerprint => Build.Fingerprint;

        public string AndroidManufacturer => Build.Manufacturer;

        public string AndroidOperator => TelephonyManager?.NetworkOperatorName;

        public bool IsAndroidDeviceRooted => RootHelper.IsDeviceRooted();

        public string AndroidMacAddress
        {
            get
            {
                try
                {
                    return WifiManager?.ConnectionInfo?.MacAddress;
                }
                catch (Exception e)
                {
                    LpLogger.LOG_W("Cant get mac address", e);
                    return null;
                }
            }
        }

        public string AndroidSimId
        {
            get
            {
                try
                {
                    return TelephonyManager?.SimSerialNumber;
                }
                catch (Exception e)
                {
                    LpLogger.LOG_W("Cant get sim id", e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Bit test on the application flags: true only when the ExternalStorage bit is set.
        /// </summary>
        public bool IsAndroidInstalledOnSdCard =>
            (Context.ApplicationInfo.Flags & ApplicationInfoFlags.ExternalStorage) == ApplicationInfoFlags.ExternalStorage;

        public string AndroidAdvertisingId { get; private set; }

        public bool AdTrackingEnabled { get; private set; }

        /// <summary>
        /// Reads the advertising id (blocking call, run it off the UI thread)
        /// </summary>
        public bool AdInfoInitiate(Context context)
        {
            try
            {
                var adInfo = Android.Gms.Ads.Identifier.AdvertisingIdClient.GetAdvertisingIdInfo(context);
                AndroidAdvertisingId = adInfo.Id;
                // The stored flag is the inverse of the limit flag, so tracking counts as enabled
                // unless the user limited ad tracking. On failure both properties keep their
                // previous values.
                AdTrackingEnabled = !adInfo.IsLimitAdTrackingEnabled;
                return true;
            }
            catch (Exception e)
            {
                LpLogger.LOG_W("Cant get advertising id", e);
                return false;
            }
        }

        public string AndroidBuildSerial => Build.Serial;
        public string AndroidBuildDevice => Build.Device;
        public string AndroidBuildHardware => Build.Hardware;
        public string AndroidBuildTags => Build.Tags;
        public string AndroidBuildBoard => Build.Board;

        #endregion

        #region Emulator checks

        public IList<Tuple<string, string>> GetQEmuFiles()
        {
            var checker = new FilesChecker();
            var found = new List<Tuple<string, string>>();
            // Each file group is tagged with its own label, and the hits of all groups are joined
            // in one list.
            found.AddRange(FilesChecker.CheckFiles("x86", checker.X86Files));
            found.AddRange(FilesChecker.CheckFiles("andy", checker.AndyFiles));
            found.AddRange(FilesChecker.CheckFiles("nox", checker.NoxFiles));
            found.AddRange(FilesChecker.CheckFiles("geny", checker.GenyFiles));
            found.AddRange(FilesChecker.CheckFiles("pipes", checker.Pipes));
            foreach (var driversFile in new[] { "/proc/tty/drivers", "/proc/cpuinfo" })
            {
                try
                {
                    // A missing file is skipped; a read error is logged and the next file is
                    // tried.
                    if (!System.IO.File.Exists(driversFile))
                        continue;
                    var drivers = System.IO.File.ReadAllText(driversFile);
                    // One entry is added for each matching driver name, so a file that matches two
                    // names appears twice.
                    foreach (var driver in checker.QemuDrivers)
                        if (drivers.Contains(driver))
                            found.Add(Tuple.Create("driver", driversFile));
                }
                catch (Exception e)
                {
                    LpLogger.LOG_W("Cant read " + driversFile, e);
                }
            }
            return found;
        }

        public IList<Tuple<string, string>> GetQEmuProps()
        {
            return new SystemPropertyChecker().CheckQEmuProps(Context);
        }

        public IList<string> GetEmulatorPackages()
        {
            return new EmulatorPackageChecker().GetEmulatorPackages(Context);
        }

        public string AndroidOpenGlRender
        {
            get
            {
                var glVersion = ((ActivityManager)Context.GetSystemService(Context.ActivityService)).DeviceConfigurationInfo.ReqGlEsVersion;
                // The required GL ES version packs the major number in the high 16 bits and the
                // minor in the low 16, so 0x00030001 gives "OpenGL ES 3.1".
                return "OpenGL ES " + (glVersion >> 16) + "." + (glVersion & 0xffff);
            }
        }

        #endregion

        #region OS and build

        public string OSName => "Android";

        public string OSVersion => Build.VERSION.Release;

        public int PlatformNumber => (int)Build.VERSION.SdkInt;

        public string ApplicationVersion => PackageInfo.VersionName;

        public int BuildVersion => PackageInfo.VersionCode;

        public int PartnerId => Configuration.PartnerId;

        public bool IsDebugConfiguration => Configuration.BuildMode == BuildMode.Test;

        public int DefaultLanguageId => 0;

        public bool IsAmPm => !Android.Text.Format.DateFormat.Is24HourFormat(Context);

        /// <summary>
        /// Looked up from the package manager each time ApplicationVersion or BuildVersion is read.
        /// </summary>
        private static PackageInfo PackageInfo => Context.PackageManager.GetPackageInfo(Context.PackageName, 0);

        #endregion

        #region Network

        public bool IsConnectedViaProxy()
        {
            // Looks only at the JVM http.proxyHost property; an empty or missing value means no
            // proxy.
            return !string.IsNullOrEmpty(Java.Lang.JavaSystem.GetProperty("http.proxyHost"));
        }

        public bool IsCellularDataEnabled()
        {
            var info = ActiveNetworkInfo;
            // Counts a connection that is still being set up, unlike IsConnectedViaWiFi, which
            // needs a finished connection.
            return info != null && info.Type == ConnectivityType.Mobile && info.IsConnectedOrConnecting;
        }

        public bool IsWiFiEnabled()
        {
            var info = ActiveNetworkInfo;
            return info != null && info.Type == ConnectivityType.Wifi && info.IsConnectedOrConnecting;
        }

        public bool IsConnectedViaWiFi()
        {
            var info = ActiveNetworkInfo;
            return info != null && info.Type == ConnectivityType.Wifi && info.IsConnected;
        }

        public void SetNetworkChangesHandler()
        {
            // The current state is pushed into Engine on every call, even when the receiver
            // already exists.
            Engine.NetworkState = Engine.GetNetworkStateFromForeground();
            if (_networkReceiver != null)
                return;
            // The receiver is kept in a static field and registered on the application context, so
            // later calls from any instance skip registration.
            _networkReceiver = new NetworkChangesReceiver();
            Context.RegisterReceiver(_networkReceiver, new IntentFilter(ConnectivityManager.ConnectivityAction));
        }

        private static NetworkChangesReceiver _networkReceiver;

        private class NetworkChangesReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                // Each connectivity broadcast recomputes the state the same way
                // SetNetworkChangesHandler does.
                Engine.NetworkState = Engine.GetNetworkStateFromForeground();
                LpLogger.LOG_I("Network changed: " + Engine.NetworkState);
            }
        }

        private static NetworkInfo ActiveNetworkInfo =>
            ((ConnectivityManager)Context.GetSystemService(Context.ConnectivityService))?.ActiveNetworkInfo;

        private static TelephonyManager TelephonyManager => Context.GetSystemService(Context.TelephonyService) as TelephonyManager;

        private static WifiManager WifiManager => Context.GetSystemService(Context.WifiService) as WifiManager;

        #endregion

        #region Screen and image sizes

        public int GetScreenWidthPx()
        {
            return Context.Resources.DisplayMetrics.WidthPixels;
        }

        public int GetScreenHeightPx()
        {
            return Context.Resources.DisplayMetrics.HeightPixels;
        }

        public int GetScreenDepthPx()
        {
            // The density in dots per inch, not a length in pixels.
            return (int)Context.Resources.DisplayMetrics.DensityDpi;
        }

        // Cards and headers take the screen width; previews are a third of it (three in a row)
        public ImageSize GetPreviewIconSize() => Scaled(3, 1, 1);
        public ImageSize GetSpecialCardImageSize() => Scaled(1, 2, 1);
        public ImageSize GetCardImageSize() => Scaled(1, 2, 1);
        public ImageSize GetParentSectionHeaderImageSize() => Scaled(1, 3, 1);
        public ImageSize GetChildSectionHeaderImageSize() => Scaled(2, 1, 1);
        public ImageSize GetMenuCategoryImageSize() => Scaled(2, 1, 1);
        public ImageSize GetMenuItemPreviewImage() => Scaled(3, 1, 1);
        public ImageSize GetMenuItemBigImageSize() => Scaled(1, 2, 1);

        private ImageSize Scaled(int partsOfWidth, int ratioWidth, int ratioHeight)
        {
            // Uses integer division: a 1080-pixel screen split in 3 gives width 360. Height is
            // width times ratioHeight over ratioWidth, so Scaled(1, 2, 1) on that screen gives
            // 1080 by 540 and Scaled(1, 3, 1) gives 1080 by 360.
            var width = GetScreenWidthPx() / partsOfWidth;
            return new ImageSize(width, width * ratioHeight / ratioWidth);
        }

        #endregion
    }
}
