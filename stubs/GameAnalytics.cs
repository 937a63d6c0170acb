// Stand-in for the analytics SDK, a server that is not reached: design events are queued, and a
// submit writes each to the console and keeps it in the list of what was sent.
using System.Collections.Generic;
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			public static void NewEvent(string eventName, float value)
			{
				GA_Queue.queue.Add(new KeyValuePair<string, float>(eventName, value));
			}
		}
	}
}

public static class GA_Queue
{
	internal static readonly List<KeyValuePair<string, float>> queue = new List<KeyValuePair<string, float>>();
	public static readonly List<KeyValuePair<string, float>> sent = new List<KeyValuePair<string, float>>();

	public static void ForceSubmit()
	{
		foreach (KeyValuePair<string, float> e in queue)
			Debug.Log("GA design event " + e.Key + " = " + e.Value);
		sent.AddRange(queue);
		queue.Clear();
	}
}
