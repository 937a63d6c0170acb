using UnityEngine;
using UnityEngine.UI;
#if !NOKIA && !CODA
using Rewired;
#endif
using IXRORA.Utilities;

public class OnClickEnable : MonoBehaviour {
	public bool defaultChoice;
	public GameObject target;


	void OnMouseUp ()
	{
		target.SetActive (true);	
	}

	void Update ()
	{
		if (defaultChoice) {
			if (InputWrapper.Instance.GetButtonDown ("Power")) {
				target.SetActive (true);	
			}
		}
	}
}


public class OnHover_ChangeColour : MonoBehaviour {
	public Color onHover = Color.yellow;
	public Color onExit = Color.white;
	public Color onClick = Color.green;

	void OnMouseEnter() {
		renderer.material.color = onHover;
	}
	
	void OnMouseExit() {
		renderer.material.color = onExit;
	}
	
	void OnMouseDown() {
		renderer.material.color = onClick;
	}
}
