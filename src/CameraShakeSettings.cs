/*
 * Holds tuning values for camera shakes, such as plunger launches, critical hits and blocking, in
 * an asset loaded from Resources. The first Instance access or Preload call loads it once and
 * caches it. If the asset is missing, an error is logged and a new instance created in memory is
 * used instead.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraShakeProperties
{
	[Range(0f, 2f)]
	public float xMagnitude = 0.2f;
	[Range(0f, 2f)]
	public float yMagnitude = 0.2f;
	[Range(0f, 5f)]
	public float duration = 0.3f;
}

[Serializable]
public class CameraShakeCriticalHits
{
	public CameraShakeProperties Stun;
	public CameraShakeProperties frontKnockBack;
	public CameraShakeProperties frontParry;
	public CameraShakeProperties frontCounterStrike;
	public CameraShakeProperties rearKnockForward;
	public CameraShakeProperties rearBackStab;
}

public class CameraShakeSettings : ScriptableObject
{
	public CameraShakeProperties plungerLaunchShake;
	public CameraShakeProperties plungerMaxPowerShake;
	public float plungerMaxPowerInterval;
	
	public CameraShakeCriticalHits criticalHits;
	
	public CameraShakeProperties block;
	
	/// <summary>
	/// Path under a Resources folder without a file extension, as Resources.Load expects.
	/// </summary>
	public static readonly string settingsFile = "GameSettings/CameraShake";
	private static CameraShakeSettings _instance;
	
	public static CameraShakeSettings Instance
	{
		get
		{
			if(_instance == null)
				_instance = Load();
			
			return _instance;
		}
	}
	
	public static void Preload()
	{
		if(_instance == null)
			_instance = Load();
	}
	
	
    private static CameraShakeSettings Load()
	{
		var r = Resources.Load<CameraShakeSettings>(settingsFile);
		if(r == null)
		{
			Debug.LogError("Missing Camera Shake Settings File @ " + settingsFile);
			r = CreateInstance<CameraShakeSettings>();
		}
		return r;
	}
}
