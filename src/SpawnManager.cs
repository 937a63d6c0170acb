/*
 * Spawns an object by cloning a prefab at a position and rotation.
 */
using UnityEngine;

public static class SpawnManager
{
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
	{
		return (GameObject)Object.Instantiate(prefab, position, rotation);
	}
}
