using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class DialogButtonClick : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// This fires on any left-button release anywhere on screen, not only over this collider.
		if(Input.GetKeyUp(KeyCode.Mouse0))
		{
			SendMessageUpwards("aButtonClicked", SendMessageOptions.DontRequireReceiver);
		}
	}
		
}
