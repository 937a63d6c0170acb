/*
 * A data-free GameEvent; only handlers added for this exact type receive it.
 */
using IXRORA.Utilities;

public class LevelAbortedEvent : GameEvent
{
}
