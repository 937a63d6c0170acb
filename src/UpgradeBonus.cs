/*
 * One bonus: which upgrade index it belongs to, its kind and amount.
 */
using System;

[Serializable]
public class UpgradeBonus
{
	public int upgradeIndex;
	public UpgradeBonusType type;
	public float bonus;
}
