// Stand-in for the audio toolkit's AudioObject: one item playing through an AudioSource.
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioObject : MonoBehaviour
{
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }

	public float volume
	{
		get { return audio.volume; }
		set { audio.volume = value; }
	}

	/// <summary>
	/// Stops the sound and destroys the object playing it.
	/// </summary>
	public void Stop()
	{
		audio.Stop();
		Destroy(gameObject);
	}
}
