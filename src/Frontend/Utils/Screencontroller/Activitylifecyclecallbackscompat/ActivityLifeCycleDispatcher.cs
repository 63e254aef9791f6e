/*
 * A single shared registry that fans out activity lifecycle events to registered compat callbacks
 * on platforms before ICS, where the Application cannot do this itself. Activities derived from
 * LifeCycleDispatchActivity report each event to Instance. Instance then forwards it to a snapshot
 * of the registered callbacks, taken under a lock, in the order they were registered. Registration
 * and removal are guarded by the same lock.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;

namespace Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat
{
    public class ActivityLifeCycleDispatcher : IActivityLifecycleCallbacksCompat
    {
        public static ActivityLifeCycleDispatcher Instance { get; } = new ActivityLifeCycleDispatcher();

        /// <summary>
        /// A list, so the same callback may be added twice and would then be called twice. Remove
        /// drops only the first occurrence.
        /// </summary>
        private readonly IList<IActivityLifecycleCallbacksCompat> _callbacksCompats = new List<IActivityLifecycleCallbacksCompat>();

        private readonly object _syncLock = new object();

        /// <summary>
        /// Private, so Instance is the only dispatcher.
        /// </summary>
        private ActivityLifeCycleDispatcher()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacksCompat callback)
        {
            lock (_syncLock)
            {
                _callbacksCompats.Add(callback);
            }
        }

        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacksCompat callback)
        {
            lock (_syncLock)
            {
                _callbacksCompats.Remove(callback);
            }
        }

        /// <summary>
        /// Copies the list under the lock, so callbacks run outside it and may register or
        /// unregister during dispatch without changing the array being iterated. It returns null
        /// when nothing is registered, which skips the copy.
        /// </summary>
        private IActivityLifecycleCallbacksCompat[] CollectActivityCallBacks()
        {
            IActivityLifecycleCallbacksCompat[] callbacks = null;
            lock (_syncLock)
            {
                if (_callbacksCompats.Count > 0)
                {
                    callbacks = _callbacksCompats.ToArray();
                }
            }

            return callbacks;
        }

        /// <summary>
        /// The remaining handlers all follow this pattern: take a snapshot, then call the same
        /// event on each callback in registration order.
        /// </summary>
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivityCreated(activity, savedInstanceState);
                }
            }
        }

        /// <summary>
        /// The destroyed activity is passed as-is, so callbacks must not keep it.
        /// </summary>
        public void OnActivityDestroyed(Activity activity)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivityDestroyed(activity);
                }
            }
        }

        /// <summary>
        /// Called from OnPause, after the activity's own base handling.
        /// </summary>
        public void OnActivityPaused(Activity activity)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivityPaused(activity);
                }
            }
		}

        /// <summary>
        /// Resumed events arrive after the base OnResume has completed.
        /// </summary>
        public void OnActivityResumed(Activity activity)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivityResumed(activity);
                }
            }
        }

        /// <summary>
        /// Every callback receives the same outState bundle, so their writes share one bundle.
        /// </summary>
        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivitySaveInstanceState(activity, outState);
                }
            }
        }

        /// <summary>
        /// Started and stopped events drive the visible-activity count in
        /// ApplicationMinimizeController.
        /// </summary>
        public void OnActivityStarted(Activity activity)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivityStarted(activity);
                }
            }
        }

        /// <summary>
        /// Stopped events come from OnStop, which lowers that visible-activity count.
        /// </summary>
        public void OnActivityStopped(Activity activity)
		{
            var activityCallbacks = CollectActivityCallBacks();

            if (activityCallbacks != null)
            {
                foreach (IActivityLifecycleCallbacksCompat callbacksCompat in activityCallbacks)
                {
                    callbacksCompat.OnActivityStopped(activity);
                }
            }
        }
    }
}
