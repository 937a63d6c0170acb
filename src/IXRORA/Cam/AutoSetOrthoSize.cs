/*
 * Keeps an orthographic camera's size at half the screen height, so one world unit spans one pixel
 * vertically; it also runs in the editor and recomputes every frame.
 */
using UnityEngine;

namespace IXRORA.Cam {
[ExecuteInEditMode]
public class AutoSetOrthoSize : MonoBehaviour {

	Camera _cam;
	
	void Awake() {
		_cam = GetComponent<Camera>();
		UpdateOrthoSize(_cam);
		if(IXRORA.Utilities.DebugUtils.showDebug) {
			Debug.Log("Orthographic size: " + _cam.orthographicSize + " (" + Screen.width + ", " + Screen.height + ")", gameObject); 
		}
	}
	
	void Update() {
		UpdateOrthoSize(_cam);
	}
	
	void UpdateOrthoSize(Camera cam){
		if(cam == null){
			Debug.LogError("No Camera available.", gameObject);
			enabled = false;
			return;
		}
		if(!cam.isOrthoGraphic){
			Debug.LogError("This script requires an Orthographic Camera.", gameObject);
			enabled = false;
			return;
		}
		// Integer division: a 641-pixel-high screen gives a size of 320.
		cam.orthographicSize = ( Screen.height / 2 );
	}
}
}
