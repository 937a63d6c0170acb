/*
 * A GameEvent naming a bought upgrade by character index and upgrade index.
 */
using IXRORA.Utilities;

public class UpgradePurchasedEvent : GameEvent
{
	public int characterIndex;
	public int upgradeIndex;
}
