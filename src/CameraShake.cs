/*
 * Shakes the main camera's position through iTween, either when a component holding these settings
 * is enabled or through the static calls. A shake is skipped when time is scaled, the duration is
 * near zero, there is no main camera, or any iTween on the camera is still running, so a new shake
 * never overlaps a running camera tween.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour 
{
	//use this script on object array to shake whole camera
	//This is due to application of iTween to the Camera.main

    public float xMagnitude = 0.5f;
    public float yMagnitude = 0.5f;
	public float duration = 0.6f;

    void OnEnable()
    {
		
        StartShake(xMagnitude, yMagnitude, duration);
    }

    public static void StartShake(float xMag, float yMag, float time)
    {
        // Any time scale other than exactly 1, including a pause at 0 or slow motion, blocks the
        // shake.
        if ( Time.timeScale != 1.0f ) 
	    {
		    return;
	    }

	    if ( time <= float.Epsilon )
        {
            return;
        }
	
	    var cam = Camera.main;
	    if ( cam == null )
	    {
		    return;
	    }
		
		if(IsTweenRunning(cam.gameObject))
		{
			return;
		}
		
	    iTween.ShakePosition(cam.gameObject, iTween.Hash(								
									"x", xMag, 
									"y", yMag, 
									"time", time));
    }
	
	private static bool IsTweenRunning(GameObject obj)
	{	
		iTween[] tweens = obj.GetComponents<iTween>();
		for(int i = 0; i < tweens.Length; ++i)
		{
			if(tweens[i].isRunning)
				return true;
		}
		return false;
	}
	
	public static void StartShake(CameraShakeProperties prop)
	{
		StartShake(prop.xMagnitude, prop.yMagnitude, prop.duration);
	}

	public static void StopShake()
	{
		if( Camera.main != null )
		{
			iTween.Stop( Camera.main.gameObject, "shakeposition" );
		}
	}
}
