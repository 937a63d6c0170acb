using UnityEngine;

/// <summary>
/// Holds the alternate music that alternateMusicStarter hands over, and the music volumes to go
/// back to.
/// </summary>
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance { get; private set; }

	private AudioObject switcherObj;
	private float switcherVolBattle;
	private float switcherVolScore;
	private float switcherVolAmbient;

	void Awake()
	{
		Instance = this;
	}

	public void setSwitcherObj(AudioObject obj, float volBattle, float volScore, float volAmbient)
	{
		switcherObj = obj;
		switcherVolBattle = volBattle;
		switcherVolScore = volScore;
		switcherVolAmbient = volAmbient;
	}

	public AudioObject getSwitcherObj()
	{
		return switcherObj;
	}

	public float getSwitcherVolBattle()
	{
		return switcherVolBattle;
	}

	public float getSwitcherVolScore()
	{
		return switcherVolScore;
	}

	public float getSwitcherVolAmbient()
	{
		return switcherVolAmbient;
	}
}
