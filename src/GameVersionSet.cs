/*
 * Defines the version types; the component only logs an error when woken at runtime.
 */
using UnityEngine;

public enum enVersionType
{
	Demo,
	Full,
	Free,
	Test
}

public class GameVersionSet : MonoBehaviour
{
	public enVersionType VersionType;

	void Awake()
	{
		Debug.LogError("Can't use GameVersionSet outside the Editor!");
	}
}
