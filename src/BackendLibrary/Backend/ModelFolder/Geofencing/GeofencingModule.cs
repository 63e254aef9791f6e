/*
 * Holds a partner's geofence zones together with the client id and server address needed to report
 * a trigger, in a DataContract form that can be stored by itself. The constructor sets the
 * version, starts with an empty zone list and resolves the POST address from the engine's
 * persisted server url. A failure there is only logged, which leaves SavedServerUrl null. The
 * constructor never sets SavedClientId, so AreGeofencesEnabled stays false until that field is
 * assigned afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.ModelFolder.Geofencing
{
    /// <summary>
    /// Геозоны партнёра (sync-geofences). Хранится отдельно от модели (GeofencingCache), чтобы
    /// срабатывание геозоны в фоне могло отправить geofence-triggered без загрузки модели.
    /// </summary>
    [Serializable]
    [DataContract]
    public class GeofencingModule
    {
        [DataMember]
        public long Version { get; set; }

        [DataMember]
        public List<GeofenceZone> GeofenceZones { get; set; }

        [DataMember]
        public string SavedClientId { get; set; }

        [DataMember]
        public string SavedServerUrl { get; set; }

        /// <summary>До какого момента (мс с 1970) сервер запретил отправлять срабатывания</summary>
        [DataMember]
        public long DisableTimestamp { get; set; }

        public string ClientId => SavedClientId;

        public GeofencingModule(long version)
        {
            Version = version;
            GeofenceZones = new List<GeofenceZone>();
            try
            {
                // A known url maps to that server's POST address; any other url maps to itself. A
                // missing engine or missing persistence fields throws here and is caught below.
                SavedServerUrl = Server.GetServerByUrl(Engine.Instance.PersistenceFields.ServerUrl).UrlPost;
            }
            catch (Exception ex)
            {
                LpLogger.LOG_W("GeofencingModule: cannot get server url", ex);
            }
        }

        public bool AreGeofencesEnabled()
        {
            // All three conditions must hold. With the default DisableTimestamp of 0 the time
            // check always passes. With DisableTimestamp set to now + 60000, triggers stay off for
            // one minute.
            return !string.IsNullOrWhiteSpace(SavedServerUrl) && !string.IsNullOrWhiteSpace(SavedClientId) &&
                   LpDateTime.DateTimeTotalMillis(LpDateTime.UtcNow) >= DisableTimestamp;
        }
    }

    [Serializable]
    [DataContract]
    public class GeofenceZone
    {
        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public int Id { get; set; }

        /// <summary>Радиус в метрах</summary>
        [DataMember]
        public int Radius { get; set; }

        public GeofenceZone(double latitude, double longitude, int id, int radius)
        {
            Latitude = latitude;
            Longitude = longitude;
            Id = id;
            Radius = radius;
        }
    }
}
