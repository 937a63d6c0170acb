/*
 * Draws a full-screen texture through the immediate-mode GUI; it fades in when enabled and, after
 * the next scene load, fades out and destroys its object, which survives that load because Start
 * marks it persistent.
 */
using UnityEngine;

public class LevelLoadingScreen : MonoBehaviour
{
	
	public Texture texture;
	public int depth;
	
	public float fadeInTime = 0.5f;
	public float fadeOutTime = 0.15f;
	
	// private
	float startTime;
	float fadeOutStartTime;
	float alpha;
	bool fadeOut;
	
	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	void OnEnable()
	{
		startTime = Time.realtimeSinceStartup;
		fadeOut = false;
	}
	
	/// <summary>
	/// Uses real time, so fades run even when Time.timeScale is zero; example fadeOutTime 0.15
	/// after 0.075 seconds gives alpha 0.5.
	/// </summary>
	void UpdateTime()
	{
		alpha = 0f;
		
		if (fadeOut)
		{
			float t = Time.realtimeSinceStartup - fadeOutStartTime;
			// A fadeOutTime of zero or less drops alpha straight to 0, destroying the object on
			// the first GUI pass after the load.
			if (fadeOutTime > float.Epsilon)
			{
				alpha = 1.0f - Mathf.Clamp01(t / fadeOutTime);
			}
			else
			{
				alpha = 0f;
			}
			
			if (alpha <= 0f)
			{
				Destroy(gameObject);
			}
		}
		else  // fade in
		{
			float t = Time.realtimeSinceStartup - startTime;
			
			if (fadeInTime < float.Epsilon)
			{
				alpha = 1f;
			}
			else
			{
				alpha = Mathf.Clamp01(t / fadeInTime);
			}
		}
	}
	
	void OnGUI()
	{
		GUI.depth = depth;
		
		if (texture != null)
		{
			UpdateTime();
			
			// fade image
			Color oldColor = GUI.color;
			GUI.color = new Color(1, 1, 1, alpha);
		
			// draw fullscreen as much as possible
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
			GUI.color = oldColor;  // restore original color
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		fadeOut = true;
		fadeOutStartTime = Time.realtimeSinceStartup;
	}
}
