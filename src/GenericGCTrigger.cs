/*
 * Forces a garbage collection each time it is enabled, then disables itself.
 */
using UnityEngine;
using System;

public class GenericGCTrigger : MonoBehaviour
{
	void OnEnable()
	{
		GC.Collect();
		enabled = false;
	}
}
