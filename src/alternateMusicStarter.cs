/*
 * Crossfades from the normal music to another clip over fadeInTime seconds once enabled. OnEnable
 * starts the clip almost silent and records the three music category volumes. Each Update lowers
 * those categories linearly toward volMin and raises the clip toward fadeInVolume. When the fade
 * ends, the clip and the recorded volumes are handed to AudioManager for a later stopper to
 * restore, and the object deactivates itself.
 */
using UnityEngine;

public class alternateMusicStarter : MonoBehaviour 
{
	public string musicClipToPlay;
	public float fadeInTime = 1.0f;
	public float fadeInVolume = 1.0f;

	float startTime;

	private AudioObject playingAudio;

	
	private float originalMusicVolumeBattle;
	private float originalMusicVolumeScore;
	private float originalMusicVolumeAmbient;
	private float volMin = 0.001f;

	
	void OnEnable() 
	{
		startTime = Time.time;
		playingAudio = AudioController.Play(musicClipToPlay, volMin);

		
		originalMusicVolumeBattle = AudioController.GetCategoryVolume("music_battle");
		originalMusicVolumeScore = AudioController.GetCategoryVolume("music_score");
		originalMusicVolumeAmbient = AudioController.GetCategoryVolume("music_ambient");
	}

	void Update() 
	{
		AudioController.SetCategoryVolume("music_battle", Mathf.Max(originalMusicVolumeBattle - originalMusicVolumeBattle * (Time.time - startTime) / fadeInTime, volMin));
		AudioController.SetCategoryVolume("music_score", Mathf.Max(originalMusicVolumeScore - originalMusicVolumeScore * (Time.time - startTime) / fadeInTime, volMin));
		AudioController.SetCategoryVolume("music_ambient", Mathf.Max(originalMusicVolumeAmbient - originalMusicVolumeAmbient * (Time.time - startTime) / fadeInTime, volMin));
		
		// Example: fadeInVolume 0.8 and fadeInTime 2 give 0.4 after one second and 0.8 at the end;
		// the cap stops larger settings from going past full volume.
		float playingMusicVolume = Mathf.Min(fadeInVolume * (Time.time - startTime) / fadeInTime, 1.0f);
		if(playingAudio) playingAudio.volume = playingMusicVolume;

		if(Time.time - startTime >= fadeInTime)
		{
			AudioManager.Instance.setSwitcherObj(playingAudio, originalMusicVolumeBattle, originalMusicVolumeScore, originalMusicVolumeAmbient);
			gameObject.SetActive(false);
		}
	}

	void OnDestroy()
    {
        if(playingAudio)
		{
			playingAudio.Stop();

			AudioController.SetCategoryVolume("music_battle", originalMusicVolumeBattle);
			AudioController.SetCategoryVolume("music_score", originalMusicVolumeScore);
			AudioController.SetCategoryVolume("music_ambient", originalMusicVolumeAmbient);
		}
    }
}
