/*
 * Activates each direct child on Awake; grandchildren keep their own active state.
 */
using UnityEngine;

public class GenericEnableChildrenOnAwake : MonoBehaviour {
	void Awake () 
	{
		int childCount = transform.childCount;
		for(int index=0; index<childCount; ++index)
			transform.GetChild(index).gameObject.SetActive(true);
	}
}
