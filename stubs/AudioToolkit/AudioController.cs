// Stand-in for the audio toolkit's AudioController: keeps items in categories and the categories'
// volumes, and plays an item as an AudioObject. Written from its callers here; nothing is heard.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();

	public static AudioObject Play(string audioID)
	{
		return Play(audioID, 1f);
	}

	public static AudioObject Play(string audioID, float volume)
	{
		AudioItem item = GetAudioItem(audioID);
		if (item == null)
		{
			Debug.LogWarning("Audio item not found: " + audioID);
			return null;
		}
		var go = new GameObject("AudioObject " + audioID, typeof(AudioSource));
		AudioObject audio = go.AddComponent<AudioObject>();
		audio.audio.clip = item.subItems.Length > 0 ? item.subItems[0].Clip : null;
		audio.volume = volume;
		audio.audio.Play();
		return audio;
	}

	public static AudioItem GetAudioItem(string audioID)
	{
		if (!DoesInstanceExist())
			return null;
		foreach (AudioCategory category in Instance.categories.Values)
			foreach (AudioItem item in category.items)
				if (item.Name == audioID)
					return item;
		return null;
	}

	/// <summary>
	/// Made on first use.
	/// </summary>
	public static AudioCategory GetCategory(string name)
	{
		AudioCategory category;
		if (!Instance.categories.TryGetValue(name, out category))
			Instance.categories[name] = category = new AudioCategory { Name = name };
		return category;
	}

	public static void AddToCategory(AudioCategory category, AudioItem item)
	{
		category.items.Add(item);
	}

	public static float GetCategoryVolume(string name)
	{
		return GetCategory(name).Volume;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		GetCategory(name).Volume = volume;
	}
}
