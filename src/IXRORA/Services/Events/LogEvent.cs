using System.Collections;
using IXRORA.Utilities;

namespace IXRORA.Services.Events {
    /// <summary>
    /// Analytics event with a key and loose data.
    /// </summary>
    public class LogEvent : GameEvent {
        /// <summary>
        /// Event key to tag to data
        /// </summary>
        public string eventKey;

        /// <summary>
        /// Data to log.
        /// </summary>
        public Hashtable data;
    }
}
