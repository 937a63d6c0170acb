using System;

/// <summary>
/// Chances, durations and multipliers of the special hits on an enemy's back.
/// </summary>
[Serializable]
public class RearAttacks
{
	public float stunChance;
	public float knockForwardChance;
	public float backStabChance;
	public float stunDuration;
	public float backStabDamageMultiplier;

	public RearAttacks(float value)
	{
		stunChance = knockForwardChance = backStabChance = value;
		stunDuration = backStabDamageMultiplier = value;
	}

	/// <summary>
	/// Adds multiplier times each of other's values.
	/// </summary>
	public void Add(float multiplier, RearAttacks other)
	{
		stunChance += multiplier * other.stunChance;
		knockForwardChance += multiplier * other.knockForwardChance;
		backStabChance += multiplier * other.backStabChance;
		stunDuration += multiplier * other.stunDuration;
		backStabDamageMultiplier += multiplier * other.backStabDamageMultiplier;
	}
}
