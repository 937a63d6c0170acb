/*
 * A GameEvent with no data, dispatched by exact type in Events.
 */
using IXRORA.Utilities;

public class LevelRestartedEvent : GameEvent
{
}
