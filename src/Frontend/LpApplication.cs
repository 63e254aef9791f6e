/*
 * Sets up the application process: OnCreate builds the platform plugin, starts its ad-info call on
 * a background task, initializes LpBackend with that plugin and a new LpFrontend, then creates the
 * screen controller that the static ScreenController property exposes. Crash analytics and the
 * Facebook SDK are then set up, each in its own try block. The static geofence method reaches the
 * instance through the application Context and runs the geofence update on the UI thread of the
 * controller's current activity.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Frontend.Utils.Screencontroller;
using Xamarin.Facebook;
using BackendLibrary.Backend.ModelFolder.Forms;
using BackendLibrary;
using BackendLibrary.LogFolder;
using BackendLibrary.Utils.i18n;
using Android.Locations;
using Android.Content;
using Frontend.Utils;
using BackendLibrary.Notify.LocationNotifications;
using Frontend.Helpers;
using Android.Gms.Common.Apis;
using Android.Gms.Location;
using Java.Lang;
using System.Threading.Tasks;
using Android.Net.Wifi;
using Frontend.Activities;
using Android.Provider;
using TorriDor;

namespace Frontend
{
    [Application(
        Debuggable = false,
        Icon = "@drawable/ic_")]
    public class LpApplication : global::Utils.MultiDexApplication
    {

        /// <summary>
        /// Reads the field from the application instance, so it is null until OnCreate has assigned
        /// it.
        /// </summary>
        public static ScreenController ScreenController { get { return (Context as LpApplication)._screenController; } }

        readonly GeoFence _geoFence = new GeoFence();

        ScreenController _screenController;

        protected LpApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();

            var plugin = new LpPlatformConfiguration();

            // The returned task is not awaited, so OnCreate continues without waiting for the ad
            // info.
            Task.Run(() =>
            {
               return plugin.AdInfoInitiate(Android.App.Application.Context);
            });

            LpBackend.Initialize(plugin, new LpFrontend());
            _screenController = new ScreenController(this);

            // Each setup step has its own try block, so a failure in crash analytics still lets
            // the Facebook SDK initialize.
            try
            {
                LpLogger.InitCrashAnalytics();
            }
            catch (System.Exception e)
            {
                LpLogger.LOG_E("Cannot init Insights", e);
            }

            try
            {
                // The Facebook SDK is only initialized on API level 15 and above.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.IceCreamSandwichMr1)
                {
                    FacebookSdk.SdkInitialize(ApplicationContext);
                }
            }
            catch (System.Exception e)
            {
                LpLogger.LOG_E("Cannot init facebook sdk", e);
            }

            Stripe.StripeClient.DefaultPublishableKey = "pk_test_1234-YOUR-KEY-HERE";
        }

        public static void UpdateGeofenceZonesAndInitGeofencing()
        {
            (ScreenController.Context as Android.App.Activity)?.RunOnUiThread(() =>
            {
                (Context as LpApplication)._geoFence.DoUpdateGeofenceZonesAndInitGeofencing();
            });
        }
    }
}
