/*
 * Mirrors the seven callbacks of Android's Application.IActivityLifecycleCallbacks, one for each
 * lifecycle step, so a listener can follow an activity from creation to destruction.
 */
using Android.App;
using Android.OS;

namespace Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat
{
    public interface IActivityLifecycleCallbacksCompat
    {
        void OnActivityCreated(Activity activity, Bundle savedInstanceState);
        void OnActivityDestroyed(Activity activity);
        void OnActivityPaused(Activity activity);
        void OnActivityResumed(Activity activity);
        /// <summary>
        /// outState is the Bundle being written, whereas savedInstanceState on creation is null for
        /// a fresh activity.
        /// </summary>
        void OnActivitySaveInstanceState(Activity activity, Bundle outState);
        void OnActivityStarted(Activity activity);
        void OnActivityStopped(Activity activity);
    }
}
