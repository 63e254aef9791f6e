using System;
using System.Globalization;
using BackendLibrary.Backend.EngineFolder;

namespace BackendLibrary.Backend.Network.Requests
{
    /// <summary>
    /// Ping (GET): the path and query put after the server's GET url; the server answers "true" or "false"
    /// </summary>
    public class SmartPingRequest
    {
        /// <summary>
        /// Returns only the relative path and query. A missing engine, model or client id sends an
        /// empty client-id instead of throwing.
        /// </summary>
        public string GenerateRequestAndCatchExceptions()
        {
            var clientId = Engine.Instance?.Model?.ClientId ?? "";
            return "/ping?client-id=" + Uri.EscapeDataString(clientId) +
                   "&current-client-timestamp=" + LpDateTime.DateTimeTotalMillis(LpDateTime.Now).ToString(CultureInfo.InvariantCulture);
        }
    }
}
