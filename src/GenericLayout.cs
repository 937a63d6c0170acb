/*
 * Sets the local position of this object, or of targetObject when set, on every OnEnable and
 * Start. With positionAsPercentage, position is a fraction of the window size divided by the
 * combined scale of all ancestors; otherwise it is used as is. The z value is always taken from
 * this transform's local position.
 */
using UnityEngine;

public class GenericLayout : MonoBehaviour
{
	[Multiline]
	public string memo = "All layouts are relative to the parent transform";
	public Vector2 position;
	public GameObject targetObject;
	public bool enableDrag = true;
	public bool positionAsPercentage ;
	
	private Vector3 _newPosition;
	private Vector2 _windowSize;
	private Vector3 _parentScale;

	private void InitValues() {
		_newPosition = Vector3.zero;
		// Screens shorter than 640 pixels are laid out against a fixed 960x640 size.
		if(Screen.height < 640)
			_windowSize = new Vector2(960, 640);
		else
			_windowSize = new Vector2(Screen.width, Screen.height);
		
		_parentScale = ComputeParentsTotalScale();
	}
	
	void OnEnable () {
		DoUpdate();
	}
	
	void Start () {
		DoUpdate();
	}
	
	void DoUpdate() {
		InitValues();
		UpdateNewPosition();
		DoLayout();
	}
	
	void DoLayout()
	{
		if(targetObject == null) {
			transform.localPosition = _newPosition;
		} else {
			targetObject.transform.localPosition = _newPosition;
		}
	}
	
	private Vector3 ComputeParentsTotalScale() {
		Vector3 scale = new Vector3(1.0f, 1.0f, 1.0f);
		for (Transform t = transform.parent; t != null; t = t.parent) {
		    scale = Vector3.Scale(scale, t.localScale);
		}
		return scale;
	}
	
	private void UpdateNewPosition()
	{
		if(positionAsPercentage)
		{
			// Example: width 1280, position.x 0.25 and ancestor scale 2 give x = 1280 * 0.25 / 2 =
			// 160.
			_newPosition.x = ((_windowSize.x * position.x) / _parentScale.x);
			_newPosition.y = ((_windowSize.y * position.y) / _parentScale.y);
		} 
		else {
			_newPosition = position;
		}
		
		_newPosition.z = transform.localPosition.z;
	}
}
