// Stand-in for iTween, the tween library: only the shake the scripts use, with pause, resume and
// stop. Written from its callers here.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public bool isRunning;
	public float currentPercentage;
	string type;
	float x, y, time, elapsed;
	Vector3 origin;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	/// <summary>
	/// For "time" seconds, moves the target by random offsets within "x" and "y" around where it
	/// stood, then puts it back.
	/// </summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = "shakeposition";
		tween.x = Convert.ToSingle(args["x"] ?? 0f);
		tween.y = Convert.ToSingle(args["y"] ?? 0f);
		tween.time = Convert.ToSingle(args["time"] ?? 1f);
		tween.origin = target.transform.localPosition;
		tween.isRunning = true;
	}

	void Update()
	{
		if (!isRunning)
			return;
		elapsed += Time.deltaTime;
		currentPercentage = Mathf.Clamp01(elapsed / time);
		if (elapsed >= time)
			Finish();
		else
			transform.localPosition = origin + new Vector3(UnityEngine.Random.Range(-x, x), UnityEngine.Random.Range(-y, y), 0);
	}

	void Finish()
	{
		transform.localPosition = origin;
		isRunning = false;
		Destroy(this);
	}

	public static void Stop(GameObject target, string type)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			if (tween.isRunning && string.Equals(tween.type, type, StringComparison.OrdinalIgnoreCase))
				tween.Finish();
	}

	/// <summary>
	/// Holds every tween on the target where it is.
	/// </summary>
	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.enabled = false;
	}

	public static void Resume(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.enabled = true;
	}
}
