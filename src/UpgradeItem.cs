/*
 * An upgrade's name and its isPurchased and isTempPurchased flags.
 */
using System;

[Serializable]
public class UpgradeItem
{
	public string itemName;
	public bool isPurchased;
	public bool isTempPurchased;
}
