using System;
using BackendLibrary.Backend.ModelFolder;

namespace TorriDor.Configuration
{
    /// <summary>
    /// Build configuration of the partner's application.
    /// Partner id comes from the setting LP_PARTNER_ID; the build mode first from LP_BUILD_MODE (Release when unset); the server from the setting LP_SERVER_URL,
    /// else it is the one of the build mode (see Server).
    /// </summary>
    public static class Configuration
    {
        public const string PartnerIdSetting = "LP_PARTNER_ID";
        public const string ServerUrlSetting = "LP_SERVER_URL";
        public const string BuildModeSetting = "LP_BUILD_MODE";

        /// <summary>
        /// Read once, when the class is first used, and parsed case-insensitively. An unset or
        /// unparsable value gives Release. The setter can change the mode later, and ServerUrl
        /// follows it.
        /// </summary>
        public static BuildMode BuildMode { get; set; } =
            Enum.TryParse(Environment.GetEnvironmentVariable(BuildModeSetting), true, out BuildMode buildMode) ? buildMode : BuildMode.Release;

        public static int PartnerId
        {
            get
            {
                int partnerId;
                // Read on every access. An unset or non-numeric value gives 0.
                return int.TryParse(Environment.GetEnvironmentVariable(PartnerIdSetting), out partnerId) ? partnerId : 0;
            }
        }

        public static string ServerUrl
        {
            get
            {
                var serverUrl = Environment.GetEnvironmentVariable(ServerUrlSetting);
                if (!string.IsNullOrWhiteSpace(serverUrl))
                {
                    // Surrounding spaces and trailing slashes are removed, e.g. "host/path/ "
                    // becomes "host/path".
                    return serverUrl.Trim().TrimEnd('/');
                }
                // Any build mode other than Release uses the test server.
                return (BuildMode == BuildMode.Release ? Server.RELEASE_SERVER : Server.TEST_SERVER).UrlGet;
            }
        }
    }
}
