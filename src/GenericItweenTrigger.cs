/*
 * Fires a sequence of events as an iTween on the same GameObject progresses. Awake rolls each
 * event's trigger percentage and pause time once and leaves the component disabled, so the rolled
 * values are reused on every run. OnTweenStart fetches the iTween, resets to the first event and
 * enables Update. Update compares the tween's currentPercentage with the current event's
 * threshold; on a match it may pause the tween and schedule UnpauseTween through Invoke, may
 * enable a script, then advances, handling at most one event per frame.
 */
using UnityEngine;
using System;

public class GenericItweenTrigger : MonoBehaviour
{
	[Serializable]
	public class TweenEvents {
		[Range(0.0f, 1.0f)]		public float minTriggerPercentage;
		[Range(0.0f, 1.0f)]		public float maxTriggerPercentage;
		public bool pauseTween = false;
		public MonoBehaviour scriptToEnable;
		
		[HideInInspector]		public float triggerPercentage;
		[HideInInspector]		public float pauseTime;
		public float minPauseTime = 1.0f;
		public float maxPauseTime = 2.0f;
	}
	
	[Multiline]
	public string memo = "For this to work, each event has\nto have a higher % trigger then the last one.";
	public TweenEvents[] tweenEvents;	
	
	private int eventIndex = 0;
	private iTween _tween;
	private bool _paused = false;
	
	void Awake()
	{
		SetupTriggers();
		
		enabled = false;
	}
	
	void Update()
	{
		if(_tween == null)
		{
			if(IXRORA.Utilities.DebugUtils.showDebug) {
		    	Debug.LogWarning("_tween is null.", gameObject);
			}
			
			enabled = false;
			return;
		}
		
	    // While paused, no event is checked until UnpauseTween clears the flag.
	    if(_paused == true) 
		{
			return;
	    }
		
		if(_tween.currentPercentage >= (tweenEvents[eventIndex].triggerPercentage) ) {
			if(tweenEvents[eventIndex].pauseTween == true) {
				Invoke("UnpauseTween", tweenEvents[eventIndex].pauseTime);
				iTween.Pause(gameObject);
		        _paused = true;
		    }
			
			if(tweenEvents[eventIndex].scriptToEnable != null)
				tweenEvents[eventIndex].scriptToEnable.enabled = true;
			
			eventIndex++;
			if(eventIndex >= tweenEvents.Length) {
				enabled = false;
			}
		}
		
	}
	
	public void OnTweenStart()
	{
		_tween = GetComponent<iTween>();
		eventIndex = 0;
		_paused = false;
		enabled = true;
	}
	
	private void UnpauseTween() 
	{
   		iTween.Resume(gameObject);
		_paused = false;
	}
	
	private void SetupTriggers()
	{
		foreach(TweenEvents events in tweenEvents)
		{
			// Example: min 0.2 and max 0.5 give a random trigger in that range; a max of 0 or one
			// not above min falls back to min.
			if(events.maxTriggerPercentage > 0.0f && events.maxTriggerPercentage > events.minTriggerPercentage)
				events.triggerPercentage = UnityEngine.Random.Range(events.minTriggerPercentage, events.maxTriggerPercentage);
			else
				events.triggerPercentage = events.minTriggerPercentage;
			
			if(events.pauseTween)
			{
				if(events.maxPauseTime > 0.0f && events.maxPauseTime > events.minPauseTime)
					events.pauseTime = UnityEngine.Random.Range(events.minPauseTime, events.maxPauseTime);
				else
					events.pauseTime = events.minPauseTime;
			}
		}
	}
}
