/*
 * Asks for the geofences with a request that has only the common header.
 */
namespace BackendLibrary.Backend.Network.Requests
{
    public class SyncGeofencesRequest : Request
    {
        public SyncGeofencesRequest() : base("sync-geofences")
        {
        }

        public override void Generate()
        {
            GenerateEmptyRequest();
        }
    }
}
