using UnityEngine;

/// <summary>
/// This class is a simple script to disable a game object in the Awake
/// method. This is handy if you just want an object around but don't
/// want to bother letting code disable it everytime you need to do so.
/// </summary>
public class GenericDisableOnAwake : MonoBehaviour
{
	void Awake()
	{
		// Awake runs only once, so reactivating the object later keeps it active.
		gameObject.SetActive(false);
	}

}
