// Stand-in for the audio toolkit's categories, items and sub-items: what AudioController keeps.
using System.Collections.Generic;
using UnityEngine;

public class AudioCategory
{
	public string Name;
	public float Volume = 1f;
	public readonly List<AudioItem> items = new List<AudioItem>();
}

public class AudioItem
{
	public string Name;
	public AudioSubItem[] subItems = new AudioSubItem[0];
}

public class AudioSubItem
{
	public AudioClip Clip;
}
