/*
 * Deactivates its GameObject on Awake unless the configured version equals GameVersion.Type.
 */
using UnityEngine;

public class GameVersionEnable : MonoBehaviour
{
	public enVersionType VersionType;
	
	void Awake()
	{
		if (GameVersion.Type != VersionType)
			gameObject.SetActive(false);
	}
}
