/*
 * Reports to the server that the device entered a geofence zone, as a background task. The task
 * loads the geofencing module from cache into the shared Engine.GeofencingModule when it is not
 * yet set, and stops if the module is still missing or geofences are disabled. It then posts an
 * XML request built by string concatenation. A non-empty reply may carry a disable-geofencing
 * element, whose until-timestamp is stored on the module and persisted. Success and any exception
 * are each reported as analytics events.
 */
namespace BackendLibrary.Backend.TasksFolder {
    using System;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using BackendLibrary.Backend.EngineFolder;
    using BackendLibrary.Backend.EngineFolder.Network;
    using BackendLibrary.Backend.Network.ResponseParser;
    using BackendLibrary.CacheFolder;
    using BackendLibrary.LogFolder;

    public class GeofenceTriggeredTask : Task {
        /// <summary>
        /// Zone identifier sent as the geofence-id attribute and used in the log and analytics
        /// labels.
        /// </summary>
        private readonly string _geofenceZoneId;

        public GeofenceTriggeredTask(string geofenceZoneId) : base("GeofenceTriggeredTask", false) {
            this._geofenceZoneId = geofenceZoneId;
        }

        public override void ExecuteTask() {
            // DoGeofenceActions is async void, so ExecuteTask returns at the first pending await
            // without waiting for the server; later exceptions are caught only by the try inside
            // DoGeofenceActions.
            DoGeofenceActions();
        }

        public async void DoGeofenceActions() {
            try {
                // The module is shared engine state, so loading it here also leaves it set for
                // later code.
                if (Engine.GeofencingModule == null) {
                    Engine.GeofencingModule = GeofencingCache.Load();
                }
                // The cache may have nothing to load; without a module there is no URL or client
                // id to send, so the task ends quietly.
                if (Engine.GeofencingModule == null) {
                    return;
                }

                if (!Engine.GeofencingModule.AreGeofencesEnabled()) {
                    LpLogger.LOG_I("Cant send geofence to server because of disable flag. GeozoneId: " + this._geofenceZoneId);
                    return;
                }

                var serverUrl = Engine.GeofencingModule.SavedServerUrl;
                var type = "geofence-triggered";
                var clientId = Engine.GeofencingModule.ClientId;
                var clientTime = LpDateTime.DateTimeTotalMillis(LpDateTime.Now).ToString();
                // One attempt, posted to the URL saved on the geofencing module, where the other
                // tasks in this folder pass null.
                var requestResult = await ServerRequester.SendPostRequest("<request protocol-version=\"9\" type=\"" +
                                                                           type + "\" client-id=\"" + clientId + "\" current-client-timestamp=\"" + clientTime + "\" geofence-id=\"" +
                                                                           this._geofenceZoneId + "\"/>",
                    type, 1, serverUrl, true, true);

                string response = requestResult;

                // An empty or whitespace reply skips both the disable check and the success event,
                // and is not counted as a failure.
                if (!string.IsNullOrWhiteSpace(response)) {
                    var xDoc = XDocument.Load(new StringReader(response));

                    // A missing until-timestamp attribute or a non-numeric value throws here and
                    // lands in the catch, where it is reported as SEND_ZONE_FAIL.
                    if ((xDoc.Root != null) && xDoc.Root.Contains("disable-geofencing")) {
                        var unixDisableTime = Convert.ToInt64(xDoc.Root.Element("disable-geofencing").Attribute("until-timestamp").Value);

                        // Saved right away through GeofencingCache so the new timestamp is stored
                        // with the module.
                        Engine.GeofencingModule.DisableTimestamp = unixDisableTime;
                        GeofencingCache.Save(Engine.GeofencingModule);
                    }

                    LpBackend.Instance.Frontend.GetLpGoogleAnalyticsTracker().SendEvent("GEOFENCING", "SEND_ZONE_SUCCESS", this._geofenceZoneId, 0);
                }
            } catch (Exception ex) {
                // Network, XML parse and conversion errors all end here: they are logged as a
                // warning and never rethrown.
                LpLogger.LOG_W("We were in geozone: " + this._geofenceZoneId + " but we cant do our functions", ex);
                LpBackend.Instance.Frontend.GetLpGoogleAnalyticsTracker().SendEvent("GEOFENCING", "SEND_ZONE_FAIL", this._geofenceZoneId, 0);
            }
        }
    }
}
