// Stand-in for the AppsFlyer SDK binding (install analytics): not rebuilt, does nothing.
namespace Com.Appsflyer
{
    public class AppsFlyerLib : Java.Lang.Object
    {
        public static AppsFlyerLib Instance { get; } = new AppsFlyerLib();
        public void StartTracking(global::Android.App.Application application, string devKey) { }
        public void TrackAppLaunch(global::Android.Content.Context context, string devKey) { }
    }
}
