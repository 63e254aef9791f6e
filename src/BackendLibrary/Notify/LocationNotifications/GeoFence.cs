/*
 * Registers the geofencing module's zones with the Google Play location services and turns zone
 * entries into server tasks. DoUpdateGeofenceZonesAndInitGeofencing removes the zones this
 * instance registered before and loads the module from the cache if the engine has none. It goes
 * on only if geofencing is enabled and fine location permission is granted, then registers one
 * circular enter-zone per zone. Entries arrive as broadcasts to GeofenceTransitionReceiver, which
 * schedules a GeofenceTriggeredTask for each triggered zone. Exceptions thrown during registration
 * are only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Location;
using Android.Support.V4.Content;
using BackendLibrary;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.TasksFolder;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Notify.LocationNotifications
{
    /// <summary>Регистрирует геозоны партнёра (GeofencingModule) в службе геолокации устройства</summary>
    public class GeoFence
    {
        public const string GeofenceTransitionAction = "com.syvetor.partner.lorsatra.GEOFENCE_TRANSITION";

        /// <summary>
        /// Ids this instance registered, kept so the next call can remove them; each GeoFence
        /// instance has its own list.
        /// </summary>
        private readonly List<string> _registeredIds = new List<string>();

        /// <summary>
        /// Static, so the broadcast receiver is registered once per process however many instances
        /// call in.
        /// </summary>
        private static GeofenceTransitionReceiver _transitionReceiver;

        public void DoUpdateGeofenceZonesAndInitGeofencing()
        {
            try
            {
                var context = Application.Context;
                var client = LocationServices.GetGeofencingClient(context);
                // Old zones are removed first, so a disabled module or a missing permission below
                // leaves none registered.
                if (_registeredIds.Count > 0)
                {
                    client.RemoveGeofences(new List<string>(_registeredIds));
                    _registeredIds.Clear();
                }

                // the start screen asks while the model is still loading from the cache
                if (Engine.GeofencingModule == null)
                {
                    Engine.GeofencingModule = GeofencingCache.Load();
                }

                if (!LpBackend.Instance.IsGeofencingEnabled())
                {
                    LpLogger.LOG_I("Geofencing is disabled or there are no zones");
                    return;
                }

                if (ContextCompat.CheckSelfPermission(context, Manifest.Permission.AccessFineLocation) != Permission.Granted)
                {
                    LpLogger.LOG_I("Geofencing: no location permission");
                    return;
                }

                // The zone id becomes the request id that the receiver later passes to
                // GeofenceTriggeredTask; zones never expire and fire only on entry.
                var geofences = Engine.GeofencingModule.GeofenceZones.Select(zone => new GeofenceBuilder()
                    .SetRequestId(zone.Id.ToString())
                    .SetCircularRegion(zone.Latitude, zone.Longitude, zone.Radius)
                    .SetExpirationDuration(Geofence.NeverExpire)
                    .SetTransitionTypes(Geofence.GeofenceTransitionEnter)
                    .Build()).ToList();

                // With the initial trigger on enter, a zone the device is already inside fires
                // right after registration.
                var request = new GeofencingRequest.Builder()
                    .SetInitialTrigger(GeofencingRequest.InitialTriggerEnter)
                    .AddGeofences(geofences)
                    .Build();
                if (_transitionReceiver == null)
                {
                    _transitionReceiver = new GeofenceTransitionReceiver();
                    context.RegisterReceiver(_transitionReceiver, new IntentFilter(GeofenceTransitionAction));
                }
                // Request code 0 with UpdateCurrent reuses the same pending intent on each call.
                var pendingIntent = PendingIntent.GetBroadcast(context, 0, new Intent(GeofenceTransitionAction), PendingIntentFlags.UpdateCurrent);
                client.AddGeofences(request, pendingIntent);
                _registeredIds.AddRange(geofences.Select(g => g.RequestId));
                LpLogger.LOG_I("Geofences registered: " + _registeredIds.Count);
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("Cannot init geofencing", ex);
            }
        }

        /// <summary>Принимает срабатывание геозоны от службы геолокации и сообщает о нём серверу (GeofenceTriggeredTask)</summary>
        private class GeofenceTransitionReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                var geofencingEvent = GeofencingEvent.FromIntent(intent);
                // An event with an error is logged and no task is scheduled.
                if (geofencingEvent.HasError)
                {
                    LpLogger.LOG_W("Geofence transition error: " + geofencingEvent.ErrorCode);
                    return;
                }

                foreach (var geofence in geofencingEvent.TriggeringGeofences)
                {
                    LpLogger.LOG_I("Geofence transition " + geofencingEvent.GeofenceTransition + ": " + geofence.RequestId);
                    Engine.ScheduleTaskImmediately(new GeofenceTriggeredTask(geofence.RequestId));
                }
            }
        }
    }
}
