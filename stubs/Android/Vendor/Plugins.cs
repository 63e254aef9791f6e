// Stand-in for the Xam.Plugin.Messaging, Xam.Plugin.Connectivity and SecurePreferences packages: the app imports their namespaces but calls nothing in them.
namespace Plugin.Messaging
{
    public static class CrossMessaging { }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity { }
}

namespace Com.Securepreferences
{
    public class SecurePreferences : Java.Lang.Object { }
}
