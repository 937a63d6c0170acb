using System.Collections;
using IXRORA.Utilities;

namespace IXRORA.Services.Events {
    /// <summary>
    /// Named data point to log, with loose data.
    /// </summary>
    public class LogEventDataPoint : GameEvent {
        /// <summary>
        /// Event key to tag to data
        /// </summary>
        public string eventName;

        /// <summary>
        /// Data to log.
        /// </summary>
        public Hashtable data;
    }
}
