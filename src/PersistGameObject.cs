/*
 * Keeps its GameObject alive across scene loads from the moment it wakes.
 */
using UnityEngine;

public class PersistGameObject : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
}
