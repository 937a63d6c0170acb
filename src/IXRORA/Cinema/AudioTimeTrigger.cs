/*
 * Plays one clip when the time passed to SetTime crosses triggerAtTime while moving forward. Start
 * registers the clip with AudioController under its name if that controller exists. At runtime it
 * also removes any AudioSource left on the object, and in play mode the clip then plays through
 * AudioController. In edit mode a local AudioSource is reused or added instead.
 */
using UnityEngine;

namespace IXRORA.Cinema
{
	[ExecuteInEditMode]
	public class AudioTimeTrigger : TimeReactor
	{
		public AudioClip clip;
		public float triggerAtTime;
		public string categoryName="voices_cinema";
		
		/// <summary>
		/// Starts just below zero so that a trigger at time 0 fires on the first SetTime(0).
		/// </summary>
		private float prevTime = -Mathf.Epsilon;
		/// <summary>
		/// Largest forward step that still fires. With triggerAtTime 2, going from 1.9 to 2.05
		/// plays the clip, jumping from 0 to 2.05 does not, and moving backward never does.
		/// </summary>
		private float timeDelta = 0.5f;
		
		void Start()
		{
			if (clip != null && SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
			{
				AudioItem item = AudioController.GetAudioItem(clip.name);
				if (item == null)
				{
					item = new AudioItem();
					item.Name = clip.name;
					AudioSubItem subItem = new AudioSubItem();
					subItem.Clip = clip;
					item.subItems = new AudioSubItem[]{subItem};
					AudioCategory cat = AudioController.GetCategory(categoryName);
					AudioController.AddToCategory(cat, item);
				}
			}
			
			if (Application.isPlaying && gameObject.GetComponent<AudioSource>() != null)
			{
				Destroy(gameObject.GetComponent<AudioSource>());
			}
		}
		
		public override void SetTime(float time)
		{
			if (time >= triggerAtTime && prevTime < triggerAtTime && time-prevTime<timeDelta && clip != null)
			{
				if (Application.isPlaying && SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
				{
					AudioController.Play(clip.name);
				}
				else if (!Application.isPlaying)
				{
					AudioSource source = gameObject.GetComponent<AudioSource>();
					if (source == null)
					{
						source = gameObject.AddComponent<AudioSource>();
					}
					source.clip = clip;
					source.Stop();
					source.volume = 1;
					source.Play();
				}
				else
				{
					if (IXRORA.Utilities.DebugUtils.showDebug) Debug.Log(clip.name + " would play here (time=" + time + ")");
				}
			}
			
			prevTime = time;
		}
	}
}
