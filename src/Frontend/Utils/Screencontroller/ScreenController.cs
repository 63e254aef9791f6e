/*
 * Follows which activity and screen type are current, and whether the app is in the foreground. It
 * does this through one lifecycle listener registered with the Application when ScreenController
 * is built. Created and resumed activities become the dispatcher's Context, from which the screen
 * type is derived. Started and stopped events feed the minimize controller's count. Fragments
 * derived from FragmentLifeCycleListener can override the screen type at create and start.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using BackendLibrary;
using BackendLibrary.LogFolder;
using Frontend.Activities;
using Frontend.Utils.Androidextensions;
using Frontend.Utils.Screencontroller.Activitylifecyclecallbackscompat;
using DialogFragment = Android.Support.V4.App.DialogFragment;

namespace Frontend.Utils.Screencontroller
{
	public class ScreenController
	{
		private readonly ActivityLifeCycleListener _activityLifeCycleListener;
		private CurrentScreenDispatcher _currentScreenDispatcher;
		private readonly ApplicationMinimizeController _minimizedController;

		public bool ApplicationShowing => _minimizedController.ApplicationShowing;
		/// <summary>
		/// The most recently created or resumed activity, or null before any has been created.
		/// </summary>
		public Context Context => _currentScreenDispatcher.Context;
		public ApplicationScreenType CurrentScreenType => _currentScreenDispatcher.CurrentScreenType;

		public ScreenController(Application application)
		{
			_currentScreenDispatcher = new CurrentScreenDispatcher();
			_minimizedController = new ApplicationMinimizeController();
			_activityLifeCycleListener = new ActivityLifeCycleListener(_minimizedController, _currentScreenDispatcher);

			ActivityLifeCycleCompat.RegisterActivityLifecycleCallbacks(application, _activityLifeCycleListener);
		}

		public class CurrentScreenDispatcher
		{
			private Context _context;
			public ApplicationScreenType CurrentScreenType { get; set;}

			/// <summary>
			/// Setting the context also resets the screen type: the context's own type if it
			/// implements IScreenType, otherwise Default.
			/// </summary>
			public Context Context
			{
				get
				{
					return _context;
				}
				set
				{
					_context = value;
					if (_context is IScreenType)
					{
						CurrentScreenType = ((IScreenType)_context).ScreenType;
					}
					else
					{
						CurrentScreenType = ApplicationScreenType.Default;
					}
				}
			}
		}

		/// <summary>
		/// A dialog fragment base whose screen type replaces the current one on create and start. A
		/// Default type leaves the activity's type in place.
		/// </summary>
		public abstract class FragmentLifeCycleListener : DialogFragment, IScreenType
		{
			/// <summary>
			/// Reads the dispatcher of the application-wide ScreenController on each access.
			/// </summary>
			private CurrentScreenDispatcher ScreenDispatcher => LpApplication.ScreenController._currentScreenDispatcher;

			public override void OnCreate(Bundle savedInstanceState)
			{
				base.OnCreate(savedInstanceState);

				SetScreenType();
			}

			private void SetScreenType()
			{
				if (ScreenType != ApplicationScreenType.Default)
				{
					ScreenDispatcher.CurrentScreenType = ScreenType;
				}
			}

			public override void OnStart()
			{
				base.OnStart();

				SetScreenType();
			}

			public abstract ApplicationScreenType ScreenType { get; }
		}

		public class ActivityLifeCycleListener : IActivityLifecycleCallbacksCompat
		{
			private readonly ApplicationMinimizeController _minimizeController;
			private readonly CurrentScreenDispatcher _currentScreenDispatcher;

			public ActivityLifeCycleListener(ApplicationMinimizeController minimizeController, CurrentScreenDispatcher currentScreenDispatcher)
			{
				_minimizeController = minimizeController;
				_currentScreenDispatcher = currentScreenDispatcher;
			}

			public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
			{
				// When the main screen is created while the start activity is still current, the
				// start activity is finished. This check must run before Context is replaced.
				if (_currentScreenDispatcher.Context is StartActivity && activity is MainScreenActivity)
				{
					((StartActivity)_currentScreenDispatcher.Context).Finish();
				}

				_currentScreenDispatcher.Context = activity;

				LpLogger.LOG_D(activity.Class.SimpleName + " OnCreate()");
			}

			/// <summary>
			/// Visibility is counted on start and stop, not on resume and pause.
			/// </summary>
			public void OnActivityStarted(Activity activity)
			{
				_minimizeController.OnActivityStarted(activity);
			}

			public void OnActivityResumed(Activity activity)
			{
				// Resuming sets Context again, so returning to an activity restores its screen
				// type and overrides any type a fragment set.
				_currentScreenDispatcher.Context = activity;

				LpLogger.LOG_D(activity.Class.SimpleName + " OnResume()");
			}

			public void OnActivityPaused(Activity activity)
			{
				LpLogger.LOG_D(activity.Class.SimpleName + " OnPause()");
			}

			public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
			{
			}

			public void OnActivityStopped(Activity activity)
			{
				// The count is updated before logging, so deactivation happens as the last
				// activity stops.
				_minimizeController.OnActivityStopped(activity);
				LpLogger.LOG_D(activity.Class.SimpleName + " OnStop()");
			}

			public void OnActivityDestroyed(Activity activity)
			{
				LpLogger.LOG_D(activity.Class.SimpleName + " OnDestroy()");
			}
		}
	}
}
