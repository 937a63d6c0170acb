/*
 * Scene singleton set in Awake that holds the multiball plunger and level info; GameOver raises a
 * LevelFailedEvent.
 */
using IXRORA.Utilities;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	public static LevelManager Instance { get; private set; }

	public GameObject multiBallLaunchPlunger;
	public LevelInfo currentLevelInfo;

	void Awake()
	{
		Instance = this;
	}

	public void GameOver()
	{
		Events.instance.Raise(new LevelFailedEvent());
	}
}
