/*
 * Adds stat bonuses to the sibling Character while an ability is active and takes them away again
 * when it ends, driven by AbilityActiveEvent. The listener is registered in OnEnable and removed
 * in OnDisable. The abilityActive flag lets the bonuses be applied at most once per state change.
 * A Healer on the same object also gets its manaToHealRatio bonus.
 */
using UnityEngine;

[RequireComponent(typeof(Character))]
public class ActiveAbilityUpgrades : MonoBehaviour
{
	public int nudgeIncrease = 0;
	
	public int minimumDamageIncrease = 0;
	
	public int maximumDamageIncrease = 0;
	
	public int minObjectDamageIncrease = 0;
	
	public int maxObjectDamageIncrease = 0;
	
	public FrontAttacks frontAttackIncreases = new FrontAttacks(0);
	
	public RearAttacks rearAttackIncreases = new RearAttacks(0);
	
	public float manaBonusOnEnemyDamageIncrease = 0f;
	
	public float manaBonusOnObjectDamageIncrease = 0f;
	
	public float manaBonusOnGoldCollectIncrease = 0f;
	
	public float manaBonusOnManaCollectIncrease = 0f;
	
	public float manaToHealRatioIncrease = 0f;
	
	/// <summary>
	/// Last state this component applied; it starts false, so the first true event adds the
	/// bonuses.
	/// </summary>
	private bool abilityActive = false;
	
	private void OnEnable()
	{
		IXRORA.Utilities.Events.instance.AddListener<AbilityActiveEvent>(OnAbilityActiveChanged);
	}
	
	void OnDisable()
	{
		IXRORA.Utilities.Events.instance.RemoveListener<AbilityActiveEvent>(OnAbilityActiveChanged);
	}
		
	void OnAbilityActiveChanged(AbilityActiveEvent e)
	{
		// Events that repeat the current state are ignored, so two true events in a row add
		// nudgeIncrease only once.
		if(e.abilityActive != this.abilityActive)
		{
			abilityActive = e.abilityActive;
			// Deactivating subtracts the current increase values, so the increase fields must not
			// change between activation and deactivation for the Character to return to its base
			// stats.
			float floatMultiplyer = (abilityActive ? 1f : -1f);
			int multiplyer = (abilityActive ? 1 : -1);
			Character ch = this.GetComponent<Character>();
			ch.nudgeForce += multiplyer * nudgeIncrease;
			ch.minimumDamage += multiplyer * minimumDamageIncrease;
			ch.maximumDamage += multiplyer * maximumDamageIncrease;
			ch.minObjectDamage += multiplyer * minObjectDamageIncrease;
			ch.maxObjectDamage += multiplyer * maxObjectDamageIncrease;
			ch.frontAttacks.Add(floatMultiplyer, frontAttackIncreases);
			ch.rearAttacks.Add(floatMultiplyer, rearAttackIncreases);
			ch.manaBonusOnEnemyDamage += floatMultiplyer * manaBonusOnEnemyDamageIncrease;
			ch.manaBonusOnObjectDamage += floatMultiplyer * manaBonusOnObjectDamageIncrease;
			ch.manaBonusOnGoldCollect += floatMultiplyer * manaBonusOnGoldCollectIncrease;
			ch.manaBonusOnManaCollect += floatMultiplyer * manaBonusOnManaCollectIncrease;
			
			// Healer is optional; without one, manaToHealRatioIncrease has no effect.
			Healer healerSoul = this.GetComponent<Healer>();
			if(healerSoul)
			{
				healerSoul.manaToHealRatio += floatMultiplyer * manaToHealRatioIncrease;
			}
		}
	}
}
