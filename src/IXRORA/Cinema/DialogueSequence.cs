using UnityEngine;

namespace IXRORA.Cinema
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(TimeController))]
	public class DialogueSequence : MonoBehaviour {

		public TextAsset csvFile;
		
		private DialogueEntry[] entries;
	 
	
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
		/// Returns early with no entries or outside play mode; otherwise does nothing with the time
		/// yet.
		/// </summary>
		private void SetTime(float time)
		{
			if (!Application.isPlaying || entries == null) return;
		}
	}
}
