/*
 * Reverses alternateMusicStarter. It takes the clip and saved category volumes from AudioManager,
 * then over fadeOutTime seconds raises each music category linearly from zero back to its saved
 * level. Meanwhile the clip fades from full volume toward volMin, and the object deactivates
 * itself at the end.
 */
using UnityEngine;

public class alternateMusicStopper : MonoBehaviour 
{
	public float fadeOutTime = 1.0f;

	float startTime;

	private AudioObject playingAudio;
	
	private float originalMusicVolumeBattle;
	private float originalMusicVolumeScore;
	private float originalMusicVolumeAmbient;
	private float volMin = 0.001f;

	void OnEnable() 
	{
		startTime = Time.time;
		playingAudio = AudioManager.Instance.getSwitcherObj();

		originalMusicVolumeBattle = AudioManager.Instance.getSwitcherVolBattle();
		originalMusicVolumeScore = AudioManager.Instance.getSwitcherVolScore();
		originalMusicVolumeAmbient = AudioManager.Instance.getSwitcherVolAmbient();

	}

	void Update() 
	{
		AudioController.SetCategoryVolume("music_battle", Mathf.Min(originalMusicVolumeBattle * (Time.time - startTime) / fadeOutTime, originalMusicVolumeBattle));
		AudioController.SetCategoryVolume("music_score", Mathf.Min(originalMusicVolumeScore * (Time.time - startTime) / fadeOutTime, originalMusicVolumeScore));
		AudioController.SetCategoryVolume("music_ambient", Mathf.Min(originalMusicVolumeAmbient * (Time.time - startTime) / fadeOutTime, originalMusicVolumeAmbient));
		
		if(playingAudio)
		{
			// The clip fades from 1 whatever volume the starter left it at; e.g. with fadeOutTime
			// 2 it is at 0.5 after one second.
			playingAudio.volume = Mathf.Max(1.0f - (Time.time - startTime) / fadeOutTime, volMin);
		}

		if(Time.time - startTime >= fadeOutTime)
		{
			gameObject.SetActive(false);
		}
	}
}
