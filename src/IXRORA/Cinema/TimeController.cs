/*
 * Keeps a real-time clock and broadcasts SetTime(time) to every component on this object and its
 * children, including TimeReactor subclasses. At runtime Play broadcasts 0 and waits
 * delayBeforeStart seconds without broadcasting. It then restarts from 0 and broadcasts every
 * frame. In the editor, changing inspector values broadcasts the current time.
 */
using UnityEngine;
using System.Collections;

namespace IXRORA.Cinema
{
	[ExecuteInEditMode]
	public class TimeController : MonoBehaviour 
	{
		public float time = 0;
		public float delayBeforeStart = 3;
		public float maxTime = 20;
		
		private bool started;
		
		void OnValidate()
		{
			BroadcastMessage("SetTime", time, SendMessageOptions.DontRequireReceiver);
		}
		
		void OnEnable()
		{
			time = 0;
			// Play is stopped in OnDisable, so an enable after Start begins it again.
			if (started) StartCoroutine (Play());
		}
		
		/// <summary>
		/// Start runs after the first OnEnable, while started is still false, so only one Play
		/// coroutine starts.
		/// </summary>
		void Start()
		{
			if (Application.isPlaying)
			{
				StartCoroutine (Play());
				started = true;
			}
		}
		
		void OnDisable()
		{
			StopAllCoroutines();
		}
		
		IEnumerator Play()
		{
			time = 0;
			float lastTime = Time.realtimeSinceStartup;
			
			BroadcastMessage("SetTime", time, SendMessageOptions.DontRequireReceiver);
			
			yield return null;
			
			while (time < delayBeforeStart)
			{
				float latestTime = Time.realtimeSinceStartup;
				// The clock uses unscaled real time, so Time.timeScale does not slow it, and
				// Max(0, …) keeps each step from going negative.
				time += Mathf.Max(0, latestTime - lastTime);
				lastTime = latestTime;
				yield return null;
			}
			time = 0; //start the animation playing
			
			while (true)
			{
				float latestTime = Time.realtimeSinceStartup;
				time += Mathf.Max(0, latestTime - lastTime);
				lastTime = latestTime;
				
				BroadcastMessage("SetTime", time, SendMessageOptions.DontRequireReceiver);
				yield return null;
			}
		}
		
		void OnGUI()
		{
			GUI.Label(new Rect(0, 0, 100, 100), time.ToString());
		}
	}
	
	public abstract class TimeReactor : MonoBehaviour
	{
		public abstract void SetTime(float time);
	
		[HideInInspector]
		public bool foldoutActive = true;
	}
}
