/*
 * Calls LevelManager.Instance.GameOver every time the object is enabled, including its first
 * activation.
 */
using UnityEngine;

public class gameoverOnEnable : MonoBehaviour {
	
	void OnEnable()
	{
		LevelManager.Instance.GameOver();
	}
}
