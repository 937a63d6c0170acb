/*
 * A GameEvent with no data, matched by its exact type in Events.
 */
using IXRORA.Utilities;

public class LevelSucceededEvent : GameEvent
{
}
