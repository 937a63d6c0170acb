using UnityEngine;

/// <summary>
/// Keeps the player's mana, gold and score, and the counters of a playthrough that the rest of the
/// game adds to.
/// </summary>
public class StatManager : MonoBehaviour
{
	public enum StatLevel
	{
		Playthrough
	}

	public static StatManager Instance { get; private set; }

	public int MasterGold;
	public int MasterScore;
	public int LevelScore;

	public int deaths;
	public int damageDealt;
	public int destructiblesDestroyed;

	private int mana;
	private int manaGained;
	private int manaUsed;
	private float startTime;

	void Awake()
	{
		Instance = this;
		startTime = Time.time;
	}

	/// <summary>
	/// What is taken away counts as mana used, what is added as mana gained.
	/// </summary>
	public int Mana
	{
		get { return mana; }
		set
		{
			if (value < mana)
				manaUsed += mana - value;
			else
				manaGained += value - mana;
			mana = value;
		}
	}

	public float TimeElapsed(StatLevel level)
	{
		return Time.time - startTime;
	}

	public int Deaths(StatLevel level)
	{
		return deaths;
	}

	public int DamageDealt(StatLevel level)
	{
		return damageDealt;
	}

	public int DestructiblesDestroyed(StatLevel level)
	{
		return destructiblesDestroyed;
	}

	public int ManaGained(StatLevel level)
	{
		return manaGained;
	}

	public int ManaUsed(StatLevel level)
	{
		return manaUsed;
	}
}
