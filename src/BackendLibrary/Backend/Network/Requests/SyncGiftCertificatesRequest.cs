/*
 * Builds a sync-gift-certificates request that has no attributes of its own, via
 * GenerateEmptyRequest.
 */
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    public class SyncGiftCertificatesRequest : Request
    {
        public SyncGiftCertificatesRequest() : base("sync-gift-certificates")
        {
        }

        public override void Generate()
        {
            GenerateEmptyRequest();
        }
    }
}
