/*
 * Adds a character's purchased upgrade bonuses to the components of its own game object, or takes
 * them away again. ApplyUpgrades, Reapply and RevertUpgrade all go through ApplyUpgrade.
 * ApplyUpgrade checks the upgrade's purchase flags in UpgradeManager, then checks a per-instance
 * record so that a bonus is never added twice, and then dispatches on the bonus type. Additive
 * bonuses are added on apply and the same amount is subtracted on revert. Unlocks set a flag to
 * the requested state. Other effects are sent as messages to this object and its children for
 * whichever components handle them.
 */
using UnityEngine;
using System.Collections.Generic;
using IXRORA.Utilities;

// Utility class that signals all upgrade onboard components
public class UpgradeApplicator : MonoBehaviour
{
	/// <summary>
	/// Cast to int and used as the index into UpgradeManager.Instance.characters, so the enum's
	/// underlying value must match this character's position there.
	/// </summary>
	public CharacterType characterType;
    /// <summary>
    /// Each entry names an upgradeIndex into that character's upgrade list, a type that picks a
    /// case in the switch below, and an amount. Several entries may share one upgradeIndex, and
    /// Reapply and RevertUpgrade act on all of those entries together.
    /// </summary>
    public UpgradeBonus[] upgrades;

	/// <summary>
	/// Cached once in Awake from this game object only, not from its children. Any of these may be
	/// null, and every case that writes to one checks for null and otherwise changes nothing.
	/// </summary>
	private Character charScript;
	private Healer healerScript;
	private ElementalCommand elementScript;
	private ActiveAbilityUpgrades activeAbility;

    /// <summary>
    /// Never assigned, so it holds the enum's default value, RequireReceiver. Each broadcast below
    /// therefore expects some component on this object or its children to handle the message, and
    /// Unity logs an error when none does.
    /// </summary>
    static SendMessageOptions broadCastOptions;
    /// <summary>
    /// Keyed by upgradeIndex and type, for example "3_NudgeIncrease". The value true means the
    /// bonus is currently added. The record lives only on this instance, so a fresh instance starts
    /// with nothing applied.
    /// </summary>
    Dictionary<string, bool> isApplied = new Dictionary<string, bool>();
    static bool showGUI = false;

	/// <summary>
	/// Components are looked up only once, so components added or removed after Awake are not seen
	/// by any case.
	/// </summary>
	void Awake()
	{
		charScript = gameObject.GetComponent<Character>();
		healerScript = gameObject.GetComponent<Healer>();
		elementScript = gameObject.GetComponent<ElementalCommand>();
		activeAbility = gameObject.GetComponent<ActiveAbilityUpgrades>();
	}

    /// <summary>
    /// Runs through every listed entry in order. Each one still passes the purchase and
    /// already-applied checks in ApplyUpgrade, so calling this twice does not double any bonus.
    /// </summary>
    public void ApplyUpgrades()
    {
        // The missing component is only logged. The loop still runs, and each AbilityActive case
        // skips its change while the component is missing.
        if (activeAbility == null)
        {
            Debug.LogError("Missing ActiveAbilityUpgrades component on " + gameObject.name, gameObject);
        }
        for(int i=0;i<upgrades.Length;i++)
        {
            UpgradeBonus upgrade = upgrades[i];
                    ApplyUpgrade(upgrade);
        }
    }
	
    /// <summary>
    /// Applies the entries with this upgradeIndex again. Entries still recorded as applied are left
    /// alone, so only entries that were reverted or never applied take effect, for example after a
    /// purchase flag has just been set.
    /// </summary>
    public void Reapply(int upgradeIndex)
    {
        if (DebugUtils.showDebug) Debug.Log("UA.Reapply " + upgradeIndex);
            for (int i = 0; i < upgrades.Length; i++)
            {
                if (upgrades[i].upgradeIndex == upgradeIndex)
                {
                    ApplyUpgrade(upgrades[i]);
                }
            }
    }
    /// <summary>
    /// Subtracts the bonuses of every entry with this upgradeIndex. The purchase check in
    /// ApplyUpgrade runs before the applied state is looked at, so a revert only takes effect while
    /// the upgrade is still marked purchased or temp-purchased. If those flags are cleared before
    /// this call, the bonus stays in place.
    /// </summary>
    public void RevertUpgrade(int upgradeIndex)
    {
            for (int i = 0; i < upgrades.Length; i++)
            {
                if (upgrades[i].upgradeIndex == upgradeIndex)
                {
                        ApplyUpgrade(upgrades[i], false);
                }
            }
    }

    /// <summary>
    /// enable true adds the bonus and false removes it. Additive cases reuse the same amount with
    /// its sign flipped, and flag cases set their field to enable, so an apply followed by a revert
    /// cancels out.
    /// </summary>
    private void ApplyUpgrade(UpgradeBonus upgrade, bool enable=true)
    {
        // Both flags are read from the same character entry. With neither flag set, the call does
        // nothing for apply and revert alike.
        if (!UpgradeManager.Instance.characters[(int)characterType].upgrades[upgrade.upgradeIndex].isPurchased 
            && !UpgradeManager.Instance.characters[(int)characterType].upgrades[upgrade.upgradeIndex].isTempPurchased) return;

        // If the upgrade has already been applied then skip
        string uid = upgrade.upgradeIndex.ToString() + "_" + upgrade.type.ToString();
        // Two entries with the same index and the same type share one key, so only the first of
        // them is added. Entries that differ in type are tracked separately.
        bool applied;
        // Skipped when already in the asked state; one never applied counts as reverted.
        isApplied.TryGetValue(uid, out applied);
        if (applied == enable)
        {
            if (DebugUtils.showDebug) Debug.Log("-- not applying this upgrade as it has already been applied.");
            return;
        }
        // The state is recorded before the switch runs. An entry therefore counts as applied even
        // when its target component is missing or its type has no case, and nothing actually
        // changed.
        isApplied[uid] = enable;

        // Reverting negates the amount so additive fields return to their earlier value. For
        // example, nudgeForce 10 with bonus 2.5 becomes 12.5 on apply and 10 again on revert.
        float bonus = upgrade.bonus;
        if (!enable) bonus = -bonus;

        // There is no default case, so a type not listed below changes nothing and is only
        // recorded in isApplied.
        switch (upgrade.type)
        {
            // Cases like this add to a public field of a cached component. Several entries of the
            // same type but with different indexes stack, because each adds its own amount.
            case UpgradeBonusType.ManaToHealRatioBonus:
                if (healerScript != null)
                {
                    healerScript.manaToHealRatio += bonus;
                }
                break;

            case UpgradeBonusType.OnManaCollectManaBonus:
                if (charScript != null)
                {
                    charScript.manaBonusOnManaCollect += bonus;
                }
                break;

            case UpgradeBonusType.OnEnemyDamageManaBonus:
                if (charScript != null)
                {
                    charScript.manaBonusOnEnemyDamage += bonus;
                }
                break;

            case UpgradeBonusType.OnObjectDamageManaBonus:
                if (charScript != null)
                {
                    charScript.manaBonusOnObjectDamage += bonus;
                }
                break;

            case UpgradeBonusType.OnGoldCollectManaBonus:
                if (charScript != null)
                {
                    charScript.manaBonusOnGoldCollect += bonus;
                }
                break;

            // The unlock cases assign enable instead of adding. A revert therefore turns the power
            // off whatever the field held before, even if another entry had also unlocked it.
            case UpgradeBonusType.ElementalUnlockWindPower:
                if (elementScript != null)
                {
                    elementScript.windUnlocked = enable;
                }
                break;

            case UpgradeBonusType.ElementalUnlockStormPower:
                if (elementScript != null)
                {
                    elementScript.stormUnlocked = enable;
                }
                break;

            case UpgradeBonusType.ElementalUnlockHailPower:
                if (elementScript != null)
                {
                    elementScript.hailUnlocked = enable;
                }
                break;

			// This case only logs. The isApplied record still flips, so the same error appears
			// again on revert.
			case UpgradeBonusType.ElementalUnlockPowerBoostDEPRECATED:
				Debug.LogError("ElementalUnlockPowerBoost is DEPRECATED. Don't use it");
                break;

            case UpgradeBonusType.AbilityDurationIncrease:
                // The message cases send the already signed bonus to every component on this
                // object or its children that defines the named method. A receiver gets a negative
                // amount on revert and has to add it to undo its change.
                gameObject.BroadcastMessage("OnUpgradeAbilityDurationIncrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.AbilityCostDecrease:
                gameObject.BroadcastMessage("OnUpgradeAbilityCostDecrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.EnableRangedAttack:
                    // Looks up a direct child named RangedHitBox on every call. Without that
                    // child, or without a collider on it, nothing changes. Otherwise the collider
                    // is switched to match enable, the same way as the unlock flags.
                    Transform rangedHitBox = gameObject.transform.FindChild("RangedHitBox");
                    if (rangedHitBox != null && rangedHitBox.collider != null)
                    {
                        rangedHitBox.collider.enabled = enable;
                    }
                break;

            case UpgradeBonusType.RangedAttackRateIncrease:
                gameObject.BroadcastMessage("OnUpgradeRangedAttackRateIncrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.AbilityCostDecreasePerUse:
                gameObject.BroadcastMessage("OnUpgradeAbilityCostDecreasePerUse", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.NudgeIncrease:
                if (charScript != null)
                {
                    charScript.nudgeForce += bonus;
                }
                break;

            case UpgradeBonusType.MinimumEnemyDamageIncrease:
                if (charScript != null)
                {
                    // Integer fields round with Mathf.RoundToInt, which rounds halves to the even
                    // neighbour. A bonus of 2.5 adds 2, and -2.5 on revert subtracts 2, so the two
                    // still cancel; a bonus of 1.6 adds 2.
                    charScript.minimumDamage += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.MaximumEnemyDamageIncrease:
                if (charScript != null)
                {
                    charScript.maximumDamage += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.MinimumObjectDamageIncrease:
                if (charScript != null)
                {
                    charScript.minObjectDamage += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.MaximumObjectDamageIncrease:
                if (charScript != null)
                {
                    charScript.maxObjectDamage += Mathf.RoundToInt(bonus);
                }
                break;

            // The front- and rear-attack cases add to fields on Character's frontAttacks and
            // rearAttacks members. Chances, durations and multipliers are added as plain floats,
            // with no clamping here.
            case UpgradeBonusType.FrontAttackStunChanceIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.stunChance += bonus;
                }
                break;

            case UpgradeBonusType.FrontAttackKnockBackChanceIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.knockBackChance += bonus;
                }
                break;

            case UpgradeBonusType.FrontAttackParryChanceIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.parryChance += bonus;
                }
                break;

            case UpgradeBonusType.FrontAttackShieldBlockChanceIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.shieldBlockChance += bonus;
                }
                break;

            case UpgradeBonusType.FrontAttackCounterStrikeChanceIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.counterStrikeChance += bonus;
                }
                break;

            case UpgradeBonusType.RearAttackStunChanceIncrease:
                if (charScript != null)
                {
                    charScript.rearAttacks.stunChance += bonus;
                }
                break;

            case UpgradeBonusType.RearAttackKnockForwardChanceIncrease:
                if (charScript != null)
                {
                    charScript.rearAttacks.knockForwardChance += bonus;
                }
                break;

            case UpgradeBonusType.RearAttackBackStabChanceIncrease:
                if (charScript != null)
                {
                    charScript.rearAttacks.backStabChance += bonus;
                }
                break;

            case UpgradeBonusType.FrontAttackStunDurationIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.stunDuration += bonus;
                }
                break;

            case UpgradeBonusType.FrontAttackCounterStrikeDamageMultiplierIncrease:
                if (charScript != null)
                {
                    charScript.frontAttacks.counterStrikeDamageMultiplier += bonus;
                }
                break;

            case UpgradeBonusType.RearAttackStunDurationIncrease:
                if (charScript != null)
                {
                    charScript.rearAttacks.stunDuration += bonus;
                }
                break;

            case UpgradeBonusType.RearAttackBackStabDamageMultiplierIncrease:
                if (charScript != null)
                {
                    charScript.rearAttacks.backStabDamageMultiplier += bonus;
                }
                break;

            case UpgradeBonusType.RangedAttackDualStrikeRateIncrease:
                gameObject.BroadcastMessage("OnUpgradeRangedAttackDualStrikeRateIncrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.RangedAttackDamageIncrease:
                gameObject.BroadcastMessage("OnUpgradeRangedAttackDamageIncrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.RangedAttackRadiusIncrease:
                Transform rangedHitBox2 = gameObject.transform.FindChild("RangedHitBox");
                if (rangedHitBox2 != null && rangedHitBox2.collider != null)
                {
                    // Only a SphereCollider has its radius grown. Any other collider on
                    // RangedHitBox is left as it is, although the entry is still recorded as
                    // applied.
                    SphereCollider sphereCollider = rangedHitBox2.collider as SphereCollider;
                    if (sphereCollider != null)
                    {
                        sphereCollider.radius += bonus;
                    }
                }
                break;

            case UpgradeBonusType.ManaMultiplierIncrease:
                if (charScript != null)
                {
                    charScript.manaMultiplier += bonus;
                }
                break;

            case UpgradeBonusType.ManaLeechMultiplierIncrease:
                if (charScript != null)
                {
                    charScript.manaLeechMultiplier += bonus;
                }
                break;

            case UpgradeBonusType.AbilityCostDecreasePerSecond:
                gameObject.BroadcastMessage("OnUpgradeAbilityCostPerSecondDecrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.HunterUnlockWolfMultiball:
                // The unlock messages pass the enable flag instead of the amount, so receivers get
                // true on apply and false on revert, and the bonus value is ignored.
                gameObject.BroadcastMessage("OnUpgradeUnlockWolfMultiBall", enable, broadCastOptions);
                break;

            case UpgradeBonusType.HunterUnlockSecondHawkMultiball:
                gameObject.BroadcastMessage("OnUpgradeUnlockSecondHawkMultiBall", enable, broadCastOptions);
                break;

            case UpgradeBonusType.DamageMultiplierIncrease:
                if (charScript != null)
                {
                    charScript.damageMultiplierIncrease += bonus;
                }
                break;

            case UpgradeBonusType.KnightUnlockSober:
                gameObject.BroadcastMessage("OnUpgradeUnlockSober", enable, broadCastOptions);
                break;

            case UpgradeBonusType.SwordsmanUnlockFlameBlades:
                gameObject.BroadcastMessage("OnUpgradeUnlockFlameBlades", enable, broadCastOptions);
                break;

            case UpgradeBonusType.KnightUnlockSquireMultiball:
                gameObject.BroadcastMessage("OnUpgradeUnlockSquireMultiball", enable, broadCastOptions);
                break;

            case UpgradeBonusType.RogueUnlockDogMultiball:
                gameObject.BroadcastMessage("OnUpgradeUnlockDogMultiball", enable, broadCastOptions);
                break;
            case UpgradeBonusType.RogueUnlockDogMultiballUpgrade:
                gameObject.BroadcastMessage("OnUpgradeUnlockDogMultiballUpgrade", enable, broadCastOptions);
                break;

            case UpgradeBonusType.RangedAttackProjectileDropRadiusIncrease:
                gameObject.BroadcastMessage("OnUpgradeRangedAttackProjectileDropRadiusIncrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.RangedAttackProjectileDropDamageIncrease:
                gameObject.BroadcastMessage("OnUpgradeRangedAttackProjectileDropDamageIncrease", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.AbilityActiveNudgeIncrease:
                if (activeAbility != null)
                {
                    // The AbilityActive cases mirror the Character ones but add to the increase
                    // fields of ActiveAbilityUpgrades. The integer fields round in the same way as
                    // the damage cases above.
                    activeAbility.nudgeIncrease += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.AbilityActiveMinimumDamageIncrease:
                if (activeAbility != null)
                {
                    activeAbility.minimumDamageIncrease += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.AbilityActiveMaximumDamageIncrease:
                if (activeAbility != null)
                {
                    activeAbility.maximumDamageIncrease += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.AbilityActiveMinObjectDamageIncrease:
                if (activeAbility != null)
                {
                    activeAbility.minObjectDamageIncrease += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.AbilityActiveMaxObjectDamageIncrease:
                if (activeAbility != null)
                {
                    activeAbility.maxObjectDamageIncrease += Mathf.RoundToInt(bonus);
                }
                break;

            case UpgradeBonusType.AbilityActiveManaBonusOnEnemyDamage:
                if (activeAbility != null)
                {
                    activeAbility.manaBonusOnEnemyDamageIncrease += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveManaBonusOnObjectDamage:
                if (activeAbility != null)
                {
                    activeAbility.manaBonusOnObjectDamageIncrease += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveManaBonusOnGoldCollect:
                if (activeAbility != null)
                {
                    activeAbility.manaBonusOnGoldCollectIncrease += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveManaBonusOnManaCollect:
                if (activeAbility != null)
                {
                    activeAbility.manaBonusOnManaCollectIncrease += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveManaToHealRatio:
                if (activeAbility != null)
                {
                    activeAbility.manaToHealRatioIncrease += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackStunChanceIncrease:
                if (activeAbility != null)
                {
                    // These are the same stats as the front- and rear-attack cases above, but they
                    // are written through frontAttackIncreases and rearAttackIncreases on
                    // ActiveAbilityUpgrades.
                    activeAbility.frontAttackIncreases.stunChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackKnockBackChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.frontAttackIncreases.knockBackChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackParryChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.frontAttackIncreases.parryChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackShieldBlockChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.frontAttackIncreases.shieldBlockChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackCounterStrikeChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.frontAttackIncreases.counterStrikeChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveRearAttackStunChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.rearAttackIncreases.stunChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveRearAttackKnockForwardChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.rearAttackIncreases.knockForwardChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveRearAttackBackStabChanceIncrease:
                if (activeAbility != null)
                {
                    activeAbility.rearAttackIncreases.backStabChance += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackStunDurationIncrease:
                if (activeAbility != null)
                {
                    activeAbility.frontAttackIncreases.stunDuration += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveFrontAttackCounterStrikeDamageMultiplierIncrease:
                if (activeAbility != null)
                {
                    activeAbility.frontAttackIncreases.counterStrikeDamageMultiplier += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveRearAttackStunDurationIncrease:
                if (activeAbility != null)
                {
                    activeAbility.rearAttackIncreases.stunDuration += bonus;
                }
                break;

            case UpgradeBonusType.AbilityActiveRearAttackBackStabDamageMultiplierIncrease:
                if (activeAbility != null)
                {
                    activeAbility.rearAttackIncreases.backStabDamageMultiplier += bonus;
                }
                break;

            case UpgradeBonusType.MultiballMinimumEnemyDamageIncrease:
                // The multiball damage bonuses are sent as unrounded floats, and any rounding is
                // left to the receiver.
                gameObject.BroadcastMessage("OnUpgradeMultiballMinEnemyDamage", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.MultiballMaximumEnemyDamageIncrease:
                gameObject.BroadcastMessage("OnUpgradeMultiballMaxEnemyDamage", bonus, broadCastOptions);
                break;

            case UpgradeBonusType.UpgradeDropType:
                // Sends +1 on apply and -1 on revert whatever the bonus amount, so a receiver that
                // sums these values tracks how many such upgrades are applied.
                gameObject.BroadcastMessage("OnUpgradeDropType", (enable ? 1 : -1), broadCastOptions);
                break;

            case UpgradeBonusType.ManaDrainResistancePercentage:
                if (charScript != null)
                {
                    // Added as a plain float, like the mana bonuses, and nothing here limits the
                    // resulting percentage.
                    charScript.manaDrainResistancePercentage += bonus;
                }
                break;
        }
    }
}
