using Android.App;
using Android.Content;
using Android.OS;

namespace Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat
{
    public static class ActivityLifeCycleCompat
    {
        public static bool PreIcs = (int)Build.VERSION.SdkInt < (int)BuildVersionCodes.IceCreamSandwich;

        public static void RegisterActivityLifecycleCallbacks(Application application,
            IActivityLifecycleCallbacksCompat callbacksCompat)
        {
            if (PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.RegisterActivityLifecycleCallbacks(callbacksCompat);
            }
            else
			{
                application.RegisterActivityLifecycleCallbacks(new ActivityLifecycleCallbacksWrapper(callbacksCompat));
            }
        }

        public static void UnregisterActivityLifecycleCallbacks(Application application,
                IActivityLifecycleCallbacksCompat callbacksCompat)
        {
            if (PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.UnregisterActivityLifecycleCallbacks(callbacksCompat);
            }
            else
            {
                application.UnregisterActivityLifecycleCallbacks(new ActivityLifecycleCallbacksWrapper(callbacksCompat));
            }
        }
    }
}
