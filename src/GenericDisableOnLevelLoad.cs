using UnityEngine;

/// <summary>
/// This script responds to a Unity message that fires every time a level is loaded.
/// This is handy when you drop this on graphics that you expect to always be there
/// and you want them to go away when you changed levels.
/// </summary>
public class GenericDisableOnLevelLoad : MonoBehaviour
{
	/// <summary>
	/// The level index is ignored; any level load deactivates the object.
	/// </summary>
	void OnLevelWasLoaded(int level)
	{
		gameObject.SetActive(false);
	}

}
