/*
 * Disables itself after the first mouse release that has a continue subscriber.
 */
using System;
using UnityEngine;

public class DialogContinue : MonoBehaviour
{
	public event Action onContinueEvent;

	void Update()
    {
		if(Input.GetMouseButtonUp(0) && onContinueEvent != null)
		{
			onContinueEvent();
			enabled = false;
		}
	}
}
