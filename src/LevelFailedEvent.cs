/*
 * A GameEvent with no data, raised through Events by LevelManager.GameOver.
 */
using IXRORA.Utilities;

public class LevelFailedEvent : GameEvent
{
}
