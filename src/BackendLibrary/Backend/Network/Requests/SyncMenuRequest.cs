/*
 * Asks for the menu, sending as menu-version the version the caller passes in. The model is not
 * read.
 */
using System.Globalization;

namespace BackendLibrary.Backend.Network.Requests
{
    public class SyncMenuRequest : Request
    {
        private readonly long _menuVersion;

        public SyncMenuRequest(long menuVersion) : base("sync-menu")
        {
            _menuVersion = menuVersion;
        }

        public override void Generate()
        {
            StartRequest();

            Writer.WriteAttributeString("menu-version", _menuVersion.ToString(CultureInfo.InvariantCulture));

            EndRequest();
        }
    }
}
