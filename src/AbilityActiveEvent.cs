/*
 * A GameEvent that carries one abilityActive flag.
 */
using IXRORA.Utilities;

public class AbilityActiveEvent : GameEvent
{
	public bool abilityActive;
}
