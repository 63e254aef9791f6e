/*
 * Downloads the geofence zones and replaces the engine's geofencing module with a new one built
 * from the reply. The version is stored in both the module and the model. The zones and the
 * current client id are set on the module, which is cached before the frontend is told to refresh
 * its zones.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.Backend.EngineFolder.Network;
using BackendLibrary.Backend.Exceptions;
using BackendLibrary.Backend.ModelFolder.Geofencing;
using BackendLibrary.Backend.Network.Requests;
using BackendLibrary.Backend.Network.Responses;
using BackendLibrary.CacheFolder;
using BackendLibrary.LogFolder;

namespace BackendLibrary.Backend.TasksFolder
{
    public class SyncGeofencesTask : Task
    {
        public SyncGeofencesTask ()
            : base ("SyncGeofencesTask", false)
        { }

        public override void ExecuteTask()
        {
            var syncGeofencesRequest = new SyncGeofencesRequest();
            var requestToServer = syncGeofencesRequest.GenerateRequestAndCatchExceptions();
            if (string.IsNullOrWhiteSpace(requestToServer))
                throw new LpEmptyRequestException();
            var responseFromServer = ServerRequester.SendPostRequest(requestToServer, "sync-geofences", 1).Result;
            if (string.IsNullOrWhiteSpace(responseFromServer))
                throw new LpNoResponseException();
            var syncGeofencesResponse = new SyncGeofencesResponse(responseFromServer);
            // The old module is replaced outright, not merged. This happens only after a non-empty
            // reply has been parsed, so a failed request keeps the previous module.
            Engine.GeofencingModule = new GeofencingModule(syncGeofencesResponse.Version);
            Engine.Instance.Model.GeofenceVersion = syncGeofencesResponse.Version;
            Engine.GeofencingModule.GeofenceZones = syncGeofencesResponse.GeofenceZones;
            LpLogger.LOG_I("Geozones were updated. Count: " + Engine.GeofencingModule.GeofenceZones.Count);
            Engine.GeofencingModule.SavedClientId = Engine.Instance.Model.ClientId;
            GeofencingCache.Save(Engine.GeofencingModule);
            LpBackend.Instance.Frontend.UpdateGeofenceZones();
        }
    }
}
