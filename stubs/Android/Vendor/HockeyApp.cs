// Stand-in for the HockeyApp Android SDK binding (crash reports, usage tracking, metrics): not rebuilt, does nothing.
namespace HockeyApp.Android
{
    public static class Tracking
    {
        public static void StartUsage(global::Android.App.Activity activity) { }
        public static void StopUsage(global::Android.App.Activity activity) { }
    }
}

namespace HockeyApp.Android.Metrics
{
    public static class MetricsManager
    {
        public static void Register(global::Android.App.Application application, string appId) { }
    }
}

namespace HockeyApp.Android.Utilities
{
    // The app imports this namespace but calls nothing in it.
    public static class HockeyLog { }
}
