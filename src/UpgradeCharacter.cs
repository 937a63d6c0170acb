/*
 * A character's portrait name and the list of its upgrade items.
 */
using System;

[Serializable]
public class UpgradeCharacter
{
	public string portraitName;
	public UpgradeItem[] upgrades;
}
