/*
 * On enable, adds the clip to the Animation component if absent, plays it forward or backward,
 * then disables itself.
 */
using UnityEngine;

public class GenericPlayAnimation : MonoBehaviour
{
	public AnimationClip	clipToPlay;
	public bool playInReverse = false;

	void OnEnable()
	{
		if(animation.GetClip(clipToPlay.name) == null) {
			animation.AddClip(clipToPlay, clipToPlay.name);
		}
		
		animation.Stop();
		if(playInReverse) {
			animation[clipToPlay.name].speed = -1.0f;
			// Reverse playback starts at the clip's end so a speed of -1 runs it back toward zero.
			animation[clipToPlay.name].time = animation[clipToPlay.name].length;
		}
		else {
			animation[clipToPlay.name].speed = 1.0f;
			animation[clipToPlay.name].time = 0.0f;				
		}

		animation.Play(clipToPlay.name);
		
		enabled = false;
	}	
}
