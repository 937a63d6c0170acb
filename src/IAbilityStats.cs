/// <summary>
/// An ability's costs, durations and damage; -1 marks a stat the ability does not have.
/// </summary>
public interface IAbilityStats
{
	int GetAbilityManaCost();
	int GetAbilityDuration();
	int GetAbilityCostPerHit();
	int GetAbilityDamageDuration();
	int GetAbilityDamagePerSecond();
	int GetAbilityCostPerSecond();
	int GetAbilityDamagePerHit();
}
