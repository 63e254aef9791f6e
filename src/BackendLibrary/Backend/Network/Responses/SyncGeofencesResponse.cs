/*
 * Reads the geofence list version from the root and converts each geofence element into a
 * GeofenceZone with its id, radius and coordinates, logging and skipping entries that fail.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BackendLibrary.Backend.ModelFolder.Geofencing;
using BackendLibrary.Backend.Network.ResponseParser;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.Network.Responses
{
    public class SyncGeofencesResponse : Response
    {
        public long Version { get; set; }
        public List<GeofenceZone> GeofenceZones { get; set; }

        public SyncGeofencesResponse(string response)
            : base(response)
        { }

        public override void Parse()
        {
            // This conversion sits outside the per-geofence try, so a failure here ends Parse
            // before GeofenceZones is created, and the list stays null.
            Version = Convert.ToInt64(RootElement.GetAttributeValueTag("version"));

            GeofenceZones = new List<GeofenceZone>();
            foreach (var geofenceElement in RootElement.GetElementsList("geofences", "geofence"))
            {
                // Each geofence gets its own try, so one malformed entry is logged as a warning
                // and the others are still added.
                try
                {
                    var id = Convert.ToInt32(geofenceElement.GetAttributeValue("id"));
                    var radius = Convert.ToInt32(geofenceElement.GetAttributeValue("radius"));
                    // The en-US culture means coordinates must use a dot as the decimal separator,
                    // such as "48.85".
                    var latitude = Convert.ToDouble(geofenceElement.GetAttributeValue("lat"), new CultureInfo("en-US"));
                    var longitude = Convert.ToDouble(geofenceElement.GetAttributeValue("lon"), new CultureInfo("en-US"));

                    GeofenceZones.Add(new GeofenceZone(latitude, longitude, id, radius));
                }
                catch (Exception exception)
                {
                    LpLogger.LOG_W("Cannot parse geofence: " + geofenceElement.GetAttributeValue("id"), exception);
                }
            }
        }
    }
}
