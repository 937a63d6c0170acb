using UnityEngine;

/// <summary>
/// A character's combat and mana values, which upgrades and active abilities change.
/// </summary>
public class Character : MonoBehaviour
{
	public float nudgeForce;
	public int minimumDamage;
	public int maximumDamage;
	public int minObjectDamage;
	public int maxObjectDamage;
	public FrontAttacks frontAttacks = new FrontAttacks(0);
	public RearAttacks rearAttacks = new RearAttacks(0);
	public float manaBonusOnEnemyDamage;
	public float manaBonusOnObjectDamage;
	public float manaBonusOnGoldCollect;
	public float manaBonusOnManaCollect;
	public float manaMultiplier;
	public float manaLeechMultiplier;
	public float damageMultiplierIncrease;
	public float manaDrainResistancePercentage;
}
