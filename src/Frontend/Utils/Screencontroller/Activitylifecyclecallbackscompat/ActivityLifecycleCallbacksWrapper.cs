/*
 * Adapts a compat lifecycle callback to the platform Application interface. Each event is
 * forwarded unchanged. It derives from Java.Lang.Object because a Java interface implemented from
 * .NET needs that base. Two wrappers count as equal when they wrap the same callback object.
 */
using Android.App;
using Android.OS;

namespace Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat
{
    public class ActivityLifecycleCallbacksWrapper : Java.Lang.Object,
            Application.IActivityLifecycleCallbacks
    {
        private readonly IActivityLifecycleCallbacksCompat _callbacksCompat;

        public ActivityLifecycleCallbacksWrapper(IActivityLifecycleCallbacksCompat callbacksCompat)
        {
            _callbacksCompat = callbacksCompat;
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            _callbacksCompat.OnActivityCreated(activity, savedInstanceState);
        }

        public void OnActivityDestroyed(Activity activity)
        {
            _callbacksCompat.OnActivityDestroyed(activity);
        }

        public void OnActivityPaused(Activity activity)
        {
            _callbacksCompat.OnActivityPaused(activity);
        }

        public void OnActivityResumed(Activity activity)
        {
            _callbacksCompat.OnActivityResumed(activity);
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
            _callbacksCompat.OnActivitySaveInstanceState(activity, outState);
        }

        public void OnActivityStarted(Activity activity)
        {
            _callbacksCompat.OnActivityStarted(activity);
        }

        public void OnActivityStopped(Activity activity)
        {
            _callbacksCompat.OnActivityStopped(activity);
        }

        /// <summary>
        /// Compares the wrapped callbacks by reference, through interface-typed ==.
        /// </summary>
        public override bool Equals(object o)
        {
            if (this == o)
            {
                return true;
            }

            if (!(o is ActivityLifecycleCallbacksWrapper))
            {
                return false;
            }

            var that = (ActivityLifecycleCallbacksWrapper)o;

            return that._callbacksCompat == _callbacksCompat;
        }

        /// <summary>
        /// Agrees with Equals. It throws if the wrapped callback is null.
        /// </summary>
        public override int GetHashCode()
        {
            return _callbacksCompat.GetHashCode();
        }
    }
}
