/*
 * Tracks whether any activity is visible by counting starts minus stops. The backend is notified
 * when the count rises from 0 to 1 and when it falls back to 0. For example, starting A (1,
 * resumed), starting B (2), stopping A (1) and stopping B (0, deactivated) produces exactly one
 * resume and one deactivation.
 */
using Android.App;
using BackendLibrary;
using Frontend.Utils.Androidextensions;

namespace Frontend.Utils.Screencontroller
{
    public class ApplicationMinimizeController
    {
        /// <summary>
        /// The number of activities started and not yet stopped. It is changed without locking.
        /// </summary>
        private int _countRunningActivity = 0;

        protected void OnStartApplication(Activity lastActivity)
        {
            LpBackend.Instance.OnApplicationResumed();

            // Returning to the foreground also cancels every notification this app has posted.
            lastActivity.CancellUnwatchedNotifications();
        }

        protected void OnStopApplication(Activity lastActivity)
        {
            LpBackend.Instance.OnApplicationDeactivated();
        }

        /// <summary>
        /// True while at least one activity is between start and stop.
        /// </summary>
        public bool ApplicationShowing => _countRunningActivity > 0;

        public void OnActivityStarted(Activity activity)
        {
	        _countRunningActivity++;

            if (_countRunningActivity == 1)
            {
                OnStartApplication(activity);
            }
        }

        public void OnActivityStopped(Activity activity)
        {
            _countRunningActivity--;

            if (_countRunningActivity == 0)
            {
                OnStopApplication(activity);
            }
        }
    }
}
