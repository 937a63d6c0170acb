/*
 * Keeps its GameObject active only in development builds, deactivating it on Awake otherwise.
 */
using UnityEngine;

public class GenericDebugOnly : MonoBehaviour {
	void Awake () {
		gameObject.SetActive(Debug.isDebugBuild);
	}
}
