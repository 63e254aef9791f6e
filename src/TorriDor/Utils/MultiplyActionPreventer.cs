/*
 * Rejects repeated actions that come within a set delay of the last accepted one.
 */
using BackendLibrary.Backend.EngineFolder;
using BackendLibrary.LogFolder;

namespace TorriDor.Utils
{
    public class MultiplyActionPreventer
    {
        private readonly int _delay;

        private long _lastUse;

        public MultiplyActionPreventer(int delay)
        {
            _delay = delay;
        }

        /// <summary>
        /// Only accepted calls update _lastUse: with delay 500, calls at 1000, 1300 and 1500 give
        /// true, false and true, measured in the units of LpDateTime.DateTimeTotalMillis.
        /// </summary>
        public bool CanUse()
        {
            long now = LpDateTime.DateTimeTotalMillis(LpDateTime.Now);
            long delta = now - _lastUse;
            if (delta < _delay)
            {
                LpLogger.LOG_D(string.Format("Multiply click prevent delta: {0}", delta));
                return false;
            }
            _lastUse = now;
            return true;
        }
    }
}
