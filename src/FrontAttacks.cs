using System;

/// <summary>
/// Chances, durations and multipliers of the special hits on an enemy's front.
/// </summary>
[Serializable]
public class FrontAttacks
{
	public float stunChance;
	public float knockBackChance;
	public float parryChance;
	public float shieldBlockChance;
	public float counterStrikeChance;
	public float stunDuration;
	public float counterStrikeDamageMultiplier;

	public FrontAttacks(float value)
	{
		stunChance = knockBackChance = parryChance = shieldBlockChance = counterStrikeChance = value;
		stunDuration = counterStrikeDamageMultiplier = value;
	}

	/// <summary>
	/// Adds multiplier times each of other's values.
	/// </summary>
	public void Add(float multiplier, FrontAttacks other)
	{
		stunChance += multiplier * other.stunChance;
		knockBackChance += multiplier * other.knockBackChance;
		parryChance += multiplier * other.parryChance;
		shieldBlockChance += multiplier * other.shieldBlockChance;
		counterStrikeChance += multiplier * other.counterStrikeChance;
		stunDuration += multiplier * other.stunDuration;
		counterStrikeDamageMultiplier += multiplier * other.counterStrikeDamageMultiplier;
	}
}
