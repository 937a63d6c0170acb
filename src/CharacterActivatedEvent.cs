/*
 * A GameEvent with no data; Events calls only handlers for this exact type.
 */
using IXRORA.Utilities;

public class CharacterActivatedEvent : GameEvent
{
}
