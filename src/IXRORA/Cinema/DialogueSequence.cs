using UnityEngine;

namespace IXRORA.Cinema
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(TimeController))]
	public class DialogueSequence : MonoBehaviour {

		public TextAsset csvFile;
		
		private DialogueEntry[] entries;
		
		private float prevTime = -1;
	 
	
		// Use this for initialization
		void Start () 
		{
			// Only parses at runtime, so editing in the editor never touches the audio controller.
			if (Application.isPlaying) //only do this at runtime
			{
				entries = DialogueEntry.ReadFromCSV(csvFile.text);
			}
		}
		
		/// <summary>
		/// Returns early with no entries or outside play mode; otherwise plays each entry's audio
		/// when the time crosses its trigger time.
		/// </summary>
		private void SetTime(float time)
		{
			if (!Application.isPlaying || entries == null) return;
			for (int i = 0; i < entries.Length; i++)
			{
				if (time >= entries[i].triggerTime && prevTime < entries[i].triggerTime && !string.IsNullOrEmpty(entries[i].audioName))
				{
					AudioController.Play(entries[i].audioName);
				}
			}
			prevTime = time;
		}
	}
}
