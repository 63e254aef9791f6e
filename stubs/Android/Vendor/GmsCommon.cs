// Stand-in for the Google Play services bindings (Android.Gms.Common, .Common.Apis, .Location, .Plus, .Auth, .Gcm, .Iid, .Ads.Identifier): the services are present and connect, but they know no location, no account, and give no push token or advertising id; geofence transitions and push messages come only when the device plays them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0, ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, SignInRequired = 4, ApiUnavailable = 16;
        public ConnectionResult(int statusCode) { ErrorCode = statusCode; }
        public int ErrorCode { get; }
        /// <summary>
        /// There is never a resolution, so StartResolutionForResult below does nothing, while in
        /// Play services an error with a resolution starts its intent to fix it.
        /// </summary>
        public bool HasResolution => false;
        public string ErrorMessage => ErrorCode == Success ? null : "Google Play services error " + ErrorCode;
        public void StartResolutionForResult(Activity activity, int requestCode) { }
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        /// <summary>
        /// No error counts as user-resolvable here, while Play services treats a missing, disabled
        /// or update-required service as an error the user can resolve.
        /// </summary>
        public bool IsUserResolvableError(int errorCode) => false;
        // no error dialog: there is nothing the user could install
        public Dialog GetErrorDialog(Activity activity, int errorCode, int requestCode) => null;
    }

    public class SupportErrorDialogFragment : Android.Support.V4.App.DialogFragment
    {
        Dialog dialog;
        public static SupportErrorDialogFragment NewInstance(Dialog dialog) => new SupportErrorDialogFragment { dialog = dialog };
        public override Dialog OnCreateDialog(Bundle savedInstanceState) => dialog ?? base.OnCreateDialog(savedInstanceState);
    }
}

namespace Android.Gms.Common.Apis
{
    public sealed class Api : Java.Lang.Object
    {
        public Api(string name) { Name = name; }
        public string Name { get; }
    }

    public class Scope : Java.Lang.Object
    {
        public Scope(string scopeUri) { ScopeUri = scopeUri; }
        public string ScopeUri { get; }
    }

    // Connects at once (on the UI queue) and tells its callbacks.
    public class GoogleApiClient : Java.Lang.Object
    {
        readonly List<IConnectionCallbacks> callbacks;
        GoogleApiClient(List<IConnectionCallbacks> callbacks) { this.callbacks = callbacks; }

        public bool IsConnected { get; private set; }
        public bool IsConnecting { get; private set; }

        public void Connect()
        {
            if (IsConnected || IsConnecting) return;
            IsConnecting = true;
            DeviceHost.Post(() =>
            {
                if (!IsConnecting) return;
                IsConnecting = false;
                IsConnected = true;
                foreach (var c in callbacks.ToArray()) c.OnConnected(null);
            }, 0);
        }
        public void Disconnect() { IsConnecting = false; IsConnected = false; }

        public interface IConnectionCallbacks : IJavaObject
        {
            void OnConnected(Bundle connectionHint);
            void OnConnectionSuspended(int cause);
        }
        public interface IOnConnectionFailedListener : IJavaObject
        {
            void OnConnectionFailed(ConnectionResult result);
        }

        public class Builder : Java.Lang.Object
        {
            readonly List<IConnectionCallbacks> callbacks = new List<IConnectionCallbacks>();
            public Builder(Context context) { }
            // every API connects, so the client needs only the connection callbacks
            public Builder AddApi(Api api) => this;
            public Builder AddApi(Api api, Java.Lang.Object options) => this;
            public Builder AddScope(Scope scope) => this;
            public Builder AddConnectionCallbacks(IConnectionCallbacks listener) { callbacks.Add(listener); return this; }
            public Builder AddOnConnectionFailedListener(IOnConnectionFailedListener listener) => this;
            public GoogleApiClient Build() => new GoogleApiClient(callbacks);
        }
    }
}

namespace Android.Gms.Location
{
    public interface IGeofence
    {
        string RequestId { get; }
    }

    public static class Geofence
    {
        public const long NeverExpire = -1;
        public const int GeofenceTransitionEnter = 1, GeofenceTransitionExit = 2, GeofenceTransitionDwell = 4;
    }

    public class GeofenceBuilder : Java.Lang.Object
    {
        readonly Zone zone = new Zone();
        public GeofenceBuilder SetRequestId(string requestId) { zone.RequestId = requestId; return this; }
        public GeofenceBuilder SetCircularRegion(double latitude, double longitude, float radius) { zone.Latitude = latitude; zone.Longitude = longitude; zone.Radius = radius; return this; }
        public GeofenceBuilder SetExpirationDuration(long durationMillis) { zone.ExpirationDuration = durationMillis; return this; }
        public GeofenceBuilder SetTransitionTypes(int transitionTypes) { zone.TransitionTypes = transitionTypes; return this; }
        public IGeofence Build() => zone;
        sealed class Zone : Java.Lang.Object, IGeofence
        {
            public string RequestId { get; set; }
            public double Latitude, Longitude; public float Radius; public long ExpirationDuration; public int TransitionTypes;
        }
    }

    public class GeofencingRequest : Java.Lang.Object
    {
        public const int InitialTriggerEnter = 1, InitialTriggerExit = 2, InitialTriggerDwell = 4;
        public int InitialTrigger { get; private set; }
        public IList<IGeofence> Geofences { get; } = new List<IGeofence>();
        public class Builder : Java.Lang.Object
        {
            readonly GeofencingRequest request = new GeofencingRequest();
            public Builder SetInitialTrigger(int initialTrigger) { request.InitialTrigger = initialTrigger; return this; }
            public Builder AddGeofences(IList<IGeofence> geofences) { foreach (var g in geofences) request.Geofences.Add(g); return this; }
            public GeofencingRequest Build() => request;
        }
    }

    // Keeps the registered zones with their pending intents; the device has no location, so a transition is only reported when the device is told of one.
    public class GeofencingClient : Java.Lang.Object
    {
        readonly Dictionary<string, (IGeofence Zone, PendingIntent Intent)> zones = new Dictionary<string, (IGeofence, PendingIntent)>();
        public IEnumerable<IGeofence> Geofences => zones.Values.Select(z => z.Zone);
        /// <summary>
        /// The request's initial trigger is ignored, so adding zones fires no enter or dwell, as
        /// Play services would for a device already inside one.
        /// </summary>
        public void AddGeofences(GeofencingRequest request, PendingIntent pendingIntent) { foreach (var g in request.Geofences) zones[g.RequestId] = (g, pendingIntent); }
        public void RemoveGeofences(IList<string> requestIds) { foreach (var id in requestIds) zones.Remove(id); }

        // as Play services on a transition: the zone's pending intent is sent as a broadcast with the event in its extras; false for a zone not registered
        public bool Transition(string requestId, int transition)
        {
            if (!zones.TryGetValue(requestId, out var z)) return false;
            var intent = new Intent(z.Intent.Intent).PutExtra(GeofencingEvent.TransitionExtra, transition).PutExtra(GeofencingEvent.IdsExtra, new[] { requestId });
            DeviceHost.SendBroadcast(Application.Context, intent);
            return true;
        }
    }

    public class GeofencingEvent : Java.Lang.Object
    {
        internal const string TransitionExtra = "com.google.android.location.intent.extra.transition", IdsExtra = "com.google.android.location.intent.extra.geofence_ids";
        readonly Intent intent;
        GeofencingEvent(Intent intent) { this.intent = intent; }
        public static GeofencingEvent FromIntent(Intent intent) => new GeofencingEvent(intent);
        public bool HasError => !intent.HasExtra(TransitionExtra);
        public int ErrorCode => HasError ? 1000 : 0;
        public int GeofenceTransition => intent.GetIntExtra(TransitionExtra, -1);
        public IList<IGeofence> TriggeringGeofences => (intent.GetStringArrayExtra(IdsExtra) ?? new string[0]).Select(id => new GeofenceBuilder().SetRequestId(id).Build()).ToList();
    }

    public interface IFusedLocationProviderApi
    {
        Android.Locations.Location GetLastLocation(Android.Gms.Common.Apis.GoogleApiClient client);
    }

    public static class LocationServices
    {
        public static readonly Android.Gms.Common.Apis.Api API = new Android.Gms.Common.Apis.Api("LocationServices.API");
        public static IFusedLocationProviderApi FusedLocationApi { get; } = new NoLocation();
        static readonly GeofencingClient geofencing = new GeofencingClient();
        public static GeofencingClient GetGeofencingClient(Context context) => geofencing;
        // the device has no location
        sealed class NoLocation : IFusedLocationProviderApi
        {
            public Android.Locations.Location GetLastLocation(Android.Gms.Common.Apis.GoogleApiClient client) => null;
        }
    }
}

namespace Android.Gms.Plus
{
    public interface IAccount
    {
        string GetAccountName(Android.Gms.Common.Apis.GoogleApiClient client);
    }

    public static class PlusClass
    {
        public static readonly Android.Gms.Common.Apis.Api API = new Android.Gms.Common.Apis.Api("Plus.API");
        public static IAccount AccountApi { get; } = new NoAccount();
        // no Google account is signed in on the device
        sealed class NoAccount : IAccount
        {
            public string GetAccountName(Android.Gms.Common.Apis.GoogleApiClient client) => null;
        }
    }
}

namespace Android.Gms.Auth
{
    public static class GoogleAuthUtil
    {
        public static string GetToken(Context context, string accountName, string scope) => throw new Java.IO.IOException("SERVICE_NOT_AVAILABLE");
    }
}

namespace Android.Gms.Gcm
{
    public static class GoogleCloudMessaging
    {
        public const string InstanceIdScope = "GCM";
    }

    // The app's push listener: Google's push service starts it with the intent RECEIVE, whose extras are the message's data.
    public abstract class GcmListenerService : Android.App.Service
    {
        public const string ActionReceive = "com.google.android.c2dm.intent.RECEIVE";
        public override IBinder OnBind(Intent intent) => null;
        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            // Only RECEIVE is handled and no message type is read, so OnDeletedMessages is never
            // called, while Play services calls it when it sends a deleted-messages notice.
            if (intent?.Action == ActionReceive) OnMessageReceived(intent.GetStringExtra("from"), intent.Extras ?? new Bundle());
            StopSelf(startId);
            return StartCommandResult.NotSticky;
        }
        public virtual void OnMessageReceived(string from, Bundle data) { }
        public virtual void OnDeletedMessages() { }
    }
}

namespace Android.Gms.Iid
{
    // Push is not rebuilt: no registration token can be had.
    public class InstanceID : Java.Lang.Object
    {
        static readonly InstanceID instance = new InstanceID();
        public static InstanceID GetInstance(Context context) => instance;
        public string GetToken(string authorizedEntity, string scope, Bundle extras) => throw new Java.IO.IOException("SERVICE_NOT_AVAILABLE");
        public void DeleteToken(string authorizedEntity, string scope) { }
    }
}

namespace Android.Gms.Ads.Identifier
{
    public static class AdvertisingIdClient
    {
        public static Info GetAdvertisingIdInfo(Context context) => throw new Java.IO.IOException("Advertising id is not available");

        public sealed class Info : Java.Lang.Object
        {
            public string Id { get; }
            public bool IsLimitAdTrackingEnabled { get; }
        }
    }
}
