/*
 * Serves as the launch and loading screen and dispatches the start, restart or closing of the
 * application according to an integer StartFlag passed in the intent. OnStart reads and clears the
 * flag, then starts the backend, cancels unwatched notifications, or closes the backend and
 * finishes. Progress reported through OnProgressBarUpdated drives the bar found in OnCreate. Back,
 * leaving the app, and resuming while the main screen is current all close the backend unless the
 * minimize-dialog flag is set.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.OS;
using Android.Util;
using Android.Views;
using BackendLibrary;
using BackendLibrary.Backend.Blackbox;
using BackendLibrary.Backend.Utils;
using Java.Net;
//using Resource = Frontend.Resource;
using Frontend.Utils.Androidextensions;
using Frontend.Customviews;
using BackendLibrary.Utils.i18n;
using Android.Widget;
using Android.Support.V4.App;
using Android.Gms.Common;
using TorriDor.Utils;
using Android.Support.V4.Content;
using BackendLibrary.LogFolder;
using TorriDor.Droid.Managers;
using Plugin.Messaging;
using BackendLibrary.Backend.Exceptions;

namespace Frontend.Activities
{
	[Activity (
		Theme = "@style/SyveTorTheme.Launcher",
		ScreenOrientation = ScreenOrientation.Portrait
	)]
	public class StartActivity : BaseActivity
	{
		public const string FlagStartActivity = "FLAG_START_ACTIVITY";
		public enum StartFlag
		{
			Undefined = 0,
			StartApplication,
			RestartApplication,
			ExitApplication
		}
		public override ApplicationScreenType ScreenType {
			get {
				return ApplicationScreenType.LoadingScreen;
			}
		}
		/// <summary>
		/// Пока диалоговое окно, которым предлагают покинуть пределы приложение при свертывании ( свернуть или закрыть )
		/// отображается, то приложения останавливать нельзя. 
		/// Этот флаг нужен, чтобы во время отображения диалога мы блокировали остановку
		/// </summary>
		public bool PreventQuitingOnMinimazeDailogIsShowingNow { get;set; }
		ProgressBar _progressBar;
		protected override void OnCreate (Bundle sis)
		{
			base.OnCreate (sis);
			SetContentView (Resource.Layout.activity_starting);
			// Keeps the screen on while this loading screen is visible.
			Window.AddFlags (WindowManagerFlags.KeepScreenOn);
			SupportActionBar.Hide ();
			_progressBar = (ProgressBar)FindViewById (Resource.Id.progress);
		}
		protected override void OnStart ()
		{
			LpFrontend.LogTasksAndBackStackStatistics (this, "OnStart()");
			base.OnStart ();
			StartFlag startActivityFlag = (StartFlag)Intent.GetIntExtra (FlagStartActivity, (int)StartFlag.Undefined);
			// The flag is removed after reading, so a later OnStart with the same intent sees
			// Undefined and takes the default branch instead of repeating the start.
			Intent.RemoveExtra (FlagStartActivity);
			LpLogger.LOG_D ("startActivityFlag: " + startActivityFlag);
			try {
				switch (startActivityFlag) {
					case StartFlag.StartApplication:
						StartApplicationDispatch ();
						break;
					case StartFlag.RestartApplication:
						this.CancellUnwatchedNotifications ();
						break;
					case StartFlag.ExitApplication:
						LpBackend.Instance.OnApplicationClosed ();
						Finish ();
						break;
				// Undefined, the value when the extra is missing or already consumed, closes the
				// application unless the minimize dialog is showing.
				default:
						if (PreventQuitingOnMinimazeDailogIsShowingNow) {
							break;
						}
						LpBackend.Instance.OnApplicationClosed ();
						Finish ();
						break;
				}
			} catch (Exception ex) {
				// Any failure during dispatch goes to the app's unhandled-exception handler
				// instead of propagating out of OnStart.
				LpUnhandledExceptionHandler.StartLpUnhandledExceptionHandler (null, ex.Source, ex.ToString ());
			}
		}

		void StartApplicationDispatch ()
		{
			// An engine that is already running is closed first, so the start below begins from a
			// closed state.
			if (LpBackend.IsEngineRunning ())
				LpBackend.Instance.OnApplicationClosed ();
			this.CancellUnwatchedNotifications ();
			// AppsFlyer tracking starts only when a developer key is configured.
			if (!string.IsNullOrEmpty (GoogleAnalyticas.AppsFlyerDeveloperKey)) {
				Com.Appsflyer.AppsFlyerLib.Instance.StartTracking (Application, GoogleAnalyticas.AppsFlyerDeveloperKey);
				Com.Appsflyer.AppsFlyerLib.Instance.TrackAppLaunch (this, "");
			}
			LpBackend.Instance.OnApplicationStarted ();
			// Geofencing needs Google Play Services; without them only a warning is logged, and
			// startup continues.
			if (GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable (this) == ConnectionResult.Success) {
				LpApplication.UpdateGeofenceZonesAndInitGeofencing();	
			} else {
				LpLogger.LOG_W ("Can't init or update geofence zones, because Google Play Services are not available.");
			}
		}
		public override bool OnCreateOptionsMenu (IMenu menu)
		{
			// Returning false keeps an options menu from being shown on this screen.
			return false;
		}
		protected override void OnResume ()
		{
			base.OnResume ();
			// If the main screen is already current when this activity resumes, the activity
			// behaves as if back were pressed and closes the backend.
			if (LpApplication.ScreenController.CurrentScreenType == ApplicationScreenType.MainScreen)
				OnBackPressed ();
		}
		protected override void OnProgressBarUpdated (int progressValue)
		{
			// Updates that arrive before the bar has been looked up are ignored.
			if (_progressBar != null) {
				_progressBar.Progress = progressValue;
			}
		}
		public override void OnBackPressed ()
		{
			if (PreventQuitingOnMinimazeDailogIsShowingNow)
				return;
			LpBackend.Instance.OnApplicationClosed ();
			base.OnBackPressed ();
		}
		protected override void OnUserLeaveHint ()
		{
			// Leaving through the home button is treated like back, so the same dialog guard
			// applies.
			OnBackPressed ();
		}
	}
}
