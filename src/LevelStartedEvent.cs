/*
 * A data-free GameEvent; Events calls only handlers for this type.
 */
using IXRORA.Utilities;

public class LevelStartedEvent : GameEvent
{
}
