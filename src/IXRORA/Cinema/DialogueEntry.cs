/*
 * Turns a CSV dialogue script into entries that play back to back. ReadFromCSV reads four columns
 * per data row and asks LoadAudioItem for clip lengths to fill in missing durations. It then sets
 * each triggerTime to the running sum of the earlier durations. LoadAudioItem also registers clips
 * loaded from Resources with AudioController when that controller exists.
 */
using UnityEngine;
using System;

namespace IXRORA.Cinema
{
	public class DialogueEntry
	{
		private static readonly int CHARACTER = 0, DURATION = 1, AUDIO = 2, TEXT = 3;
		private static readonly string audioCategoryName = "voices_cinema";
		
		public int character;
		public float duration;
		public string audioName;
		public string text;
		public float triggerTime = -1;

		public static DialogueEntry[] ReadFromCSV(string csvText)
		{
			string[,] grid = CSVReader.SplitCsvGrid(csvText);
            // The grid is indexed [column, row]. rowLength is GetUpperBound(1), which is one less
            // than the row count, and data rows run from 1 to rowLength - 1. An upper bound of 4
            // gives rows 1 to 3, so three entries.
            int colLength = grid.GetUpperBound(0) + 1;
            int rowLength = grid.GetUpperBound(1);
				
			if (colLength < 4 || rowLength < 2)
			{
                Debug.LogError("Invalid Dialogue File = " + colLength + "," + rowLength);
                Debug.LogError(grid.ToString());
                return null;
            }
			
			DialogueEntry[] entries = new DialogueEntry[rowLength-1];
			
			for (int i=1;i<rowLength;i++) //skip first row as it is header
			{
				entries[i-1] = new DialogueEntry();
				
				entries[i-1].character = System.Convert.ToInt32(grid[CHARACTER,i]);
				entries[i-1].duration = System.Convert.ToSingle(grid[DURATION,i]);
				entries[i-1].audioName = grid[AUDIO,i];
				entries[i-1].text = grid[TEXT,i];
				
				//add to audio controller (if possible)
				float clipLength = LoadAudioItem(entries[i-1].audioName);
				// A zero or negative duration takes the clip length when one is known; a -1 from
				// LoadAudioItem leaves it as it is.
				if (entries[i-1].duration < Mathf.Epsilon && clipLength >= 0)
				{
					entries[i-1].duration = clipLength;
				}
			}
			
			float start = 0;
			for (int i=0;i<entries.Length;i++)
			{
				entries[i].triggerTime = start;
				// Negative durations add nothing, so durations 2, -1, 3 give trigger times 0, 2,
				// 2.
				if (entries[i].duration >= 0)
				{
					start += entries[i].duration;
				}
			}
			
			return entries;
		}

		/// <summary>
		/// Returns the clip length in seconds, or -1 for an empty name or a clip that is not found.
		/// Without AudioController the clip is loaded and measured but not registered.
		/// </summary>
		private static float  LoadAudioItem(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
			{
				AudioItem aItem = AudioController.GetAudioItem(name);
				
				if (aItem != null)
				{
					return aItem.subItems[0].Clip.length;
				}
			}
				
			AudioClip clip = (AudioClip)Resources.Load("vo/" + name);

            if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
			{
				AudioItem item = new AudioItem();
				item.Name = name;
				AudioSubItem subItem = new AudioSubItem();
				
				if (clip != null)
				{
					clip.name = name;
					subItem.Clip = clip;
					item.subItems = new AudioSubItem[]{subItem};
					AudioCategory cat = AudioController.GetCategory(audioCategoryName);
					AudioController.AddToCategory(cat, item);
					return clip.length;
				}
				else
				{
	            	Debug.LogError("Could not load dialogue audio: " + name);
				}
			}
			else
			{
				return clip != null ? clip.length : -1;
			}
			
			return -1;
		}
	}
}
