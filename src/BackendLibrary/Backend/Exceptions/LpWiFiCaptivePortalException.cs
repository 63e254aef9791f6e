using System;

namespace BackendLibrary.Backend.Exceptions
{
    /// <summary>
    /// Kept separate from the other connectivity exceptions so this case can be caught on its own.
    /// </summary>
    public class LpWiFiCaptivePortalException : Exception
    {
        public LpWiFiCaptivePortalException() { }

        public LpWiFiCaptivePortalException(string message) : base(message) { }

        public LpWiFiCaptivePortalException(string message, Exception innerException) : base(message, innerException) { }
    }
}
