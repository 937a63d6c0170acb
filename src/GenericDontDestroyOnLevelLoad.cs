/*
 * Marks its GameObject to survive scene loads once Start runs, not at Awake.
 */
using UnityEngine;

public class GenericDontDestroyOnLevelLoad : MonoBehaviour
{
	[Multiline]
	public string memo = "Drop this onto any GameObject you don't want destroyed on level load.";

	void Start()
	{
		DontDestroyOnLoad(gameObject);
	}
}
