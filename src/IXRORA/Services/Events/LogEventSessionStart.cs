/*
 * GameEvent subclass with no fields, so its type alone is the message.
 */
using IXRORA.Utilities;

namespace IXRORA.Services.Events {
    public class LogEventSessionStart : GameEvent {
    }
}
