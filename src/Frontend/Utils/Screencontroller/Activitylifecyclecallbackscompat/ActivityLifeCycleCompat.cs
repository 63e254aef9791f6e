/*
 * Registers lifecycle callbacks in the way the running platform supports. From ICS on, each
 * callback is wrapped and registered with the Application. Before ICS, it goes to the in-app
 * dispatcher, which LifeCycleDispatchActivity feeds.
 */
using Android.App;
using Android.Content;
using Android.OS;
using System.Collections.Generic;

namespace Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat
{
    public static class ActivityLifeCycleCompat
    {
        /// <summary>
        /// Evaluated once, when the type is initialized.
        /// </summary>
        public static bool PreIcs = Build.VERSION.SdkInt < BuildVersionCodes.IceCreamSandwich;

        /// <summary>
        /// Remembers the wrapper made for each callback, so that unregistering hands the platform
        /// the same wrapper instance.
        /// </summary>
        private static readonly Dictionary<IActivityLifecycleCallbacksCompat, ActivityLifecycleCallbacksWrapper> Wrappers =
            new Dictionary<IActivityLifecycleCallbacksCompat, ActivityLifecycleCallbacksWrapper>();

        public static void RegisterActivityLifecycleCallbacks(Application application,
            IActivityLifecycleCallbacksCompat callbacksCompat)
        {
            if (PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.RegisterActivityLifecycleCallbacks(callbacksCompat);
            }
            else
			{
                var wrapper = new ActivityLifecycleCallbacksWrapper(callbacksCompat);
                Wrappers[callbacksCompat] = wrapper;
                application.RegisterActivityLifecycleCallbacks(wrapper);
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
                ActivityLifecycleCallbacksWrapper wrapper;
                // A callback that was never registered is ignored.
                if (Wrappers.TryGetValue(callbacksCompat, out wrapper))
                {
                    Wrappers.Remove(callbacksCompat);
                    application.UnregisterActivityLifecycleCallbacks(wrapper);
                }
            }
        }
    }
}
