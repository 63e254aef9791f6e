/*
 * A base activity that reports its own lifecycle events to ActivityLifeCycleDispatcher, but only
 * before ICS; on newer platforms the Application already delivers them through the registered
 * wrapper. Each override calls the base method first and dispatches afterwards. Listeners
 * therefore see the activity after its own state change.
 */
using Android.OS;
using Android.Support.V7.App;

namespace Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat
{
    public abstract class LifeCycleDispatchActivity : AppCompatActivity
    {
        /// <summary>
        /// Dispatches after base.OnCreate, so listeners see an activity that has finished its own
        /// setup.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivityCreated(this, savedInstanceState);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivityResumed(this);
            }
        }

        /// <summary>
        /// Listeners are told about destruction only after base.OnDestroy has run.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivityDestroyed(this);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivityPaused(this);
            }
        }

        /// <summary>
        /// Dispatches after the base has written its state, so listeners can add to the same
        /// bundle.
        /// </summary>
        protected override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivitySaveInstanceState(this, outState);
            }
        }

        protected override void OnStart()
        {
            base.OnStart();

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivityStarted(this);
            }
        }

        /// <summary>
        /// Stopped goes out after the base, ending the activity's visible period for the counter.
        /// </summary>
        protected override void OnStop()
        {
            base.OnStop();

            if (ActivityLifeCycleCompat.PreIcs)
            {
                ActivityLifeCycleDispatcher.Instance.OnActivityStopped(this);
            }
        }
    }
}
