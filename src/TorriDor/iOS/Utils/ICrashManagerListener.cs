/*
 * Exposes a PublicUserId string that can be read and written.
 */
namespace TorriDor.iOS.Utils
{
    public interface ICrashManagerListener
    {
        string PublicUserId { get; set; }
    }
}
