/*
 * Turns mouse input, and touches whenever UpdateTouchInput runs, into pointer messages on scene
 * objects. Each frame Update samples the mouse, GetGameObjectUnderPoint finds the object under the
 * pointer with a 3D and a 2D raycast, and UpdateStates compares it with the previous frame's
 * object and the pressed object to send OnInputEvent messages. Per-input state lives in
 * dictionaries keyed by input id: -1 for the mouse, the finger id for touches.
 */
using UnityEngine;
using System.Collections.Generic;
using IXRORA.Utilities;

public class MouseAndTouchInput : MonoBehaviour {
    public Camera rayCamera;
    public LayerMask layerMask;

    /// <summary>
    /// Payload for both the global event and SendMessage; position is in screen pixels and
    /// deltaPosition is the movement since the previous sample, zero on a mouse press.
    /// </summary>
    public struct MouseAndTouchInputData {
        public InputEvents eventType;
        public int inputID;
        public Vector2 position;
        public Vector2 deltaPosition;
        public MouseAndTouchInputData (InputEvents eventType, int inputID, Vector2 position, Vector2 deltaPosition) {
            this.eventType = eventType;
            this.inputID = inputID;
            this.position = position;
            this.deltaPosition = deltaPosition;
	    }
    }

    /// <summary>
    /// Raised through Events.instance on every UpdateStates call, always tagged None, so listeners
    /// see each sample whether or not an object is hit.
    /// </summary>
    public class MouseAndTouchInputEvent : GameEvent {
        public MouseAndTouchInputData data;
        public MouseAndTouchInputEvent (MouseAndTouchInputData data) {
            this.data = data;
	    }
	}

    private Ray _ray;
	private RaycastHit _hitInfo;
    private RaycastHit2D _hitInfo2D;
	private GameObject _obj;
    private GameObject _lastObject;

    private bool _mouseDown;

    /// <summary>
    /// Object pressed at the start of each input, read on release to choose between Up, UpOutside
    /// and UpWithoutDown.
    /// </summary>
    private Dictionary<int, GameObject> _initialObjectList = new Dictionary<int, GameObject>();
    /// <summary>
    /// Object hit by each input on its previous sample, which lets Moved tell a roll-in from a
    /// roll-out or a move.
    /// </summary>
    private Dictionary<int, GameObject> _lastObjectList = new Dictionary<int, GameObject>();
    private Vector3 _mPos = Vector3.zero;
    private bool _cObjValid;
    private bool _lObjValid;
    private bool _initalValid;

    private Vector2 _positionPrevious;
    private Vector2 _positionDelta;
    private Dictionary<int, Vector3> _lastInputPosition = new Dictionary<int, Vector3>();

    /// <summary>
    /// None tags only the global event; UpOutside goes to the pressed object when the release lands
    /// elsewhere, and UpWithoutDown to an object released on without having been pressed.
    /// </summary>
    public enum InputEvents {
			None = 0,
			Down = 1,
			Up = 2,
            UpOutside = 3,
            UpWithoutDown = 4,
			Move = 5,
			Out = 6,
			In = 7,
			Over = 8
		}

	private const int MOUSEID = -1;
	private const float RAYLENGTH = Mathf.Infinity;
	/// <summary>
	/// Method name invoked on hit objects; with DontRequireReceiver, objects lacking it are skipped
	/// without error.
	/// </summary>
	private const string MSG = "OnInputEvent";

    private void Awake () {
        if (rayCamera == null) {
            if (DebugUtils.showDebug) {
                Debug.LogWarning("MouseAndTouchInput - RayCamera is not set. Using Camera.main.", gameObject);
            }
            rayCamera = Camera.main;
        }
	}

	private void Start () {
        // Required before the first Update: UpdateMouseInput reads _lastObjectList[MOUSEID] with
        // the indexer, which throws KeyNotFoundException on a missing key.
        _lastObjectList.Add (MOUSEID, null);
        _initialObjectList.Add(MOUSEID, null);
	}

	private GameObject GetGameObjectUnderPoint (Vector3 pos) {
        // check the input is within the camera view
        if (!rayCamera.pixelRect.Contains (pos)) {
            // Outside the camera's pixel rectangle nothing is hit, so the input counts as empty
            // space.
            return null;
        }

        // perform ray cast with layer mask
        _ray = rayCamera.ScreenPointToRay (pos);
        _obj = null;
        if (Physics.Raycast (_ray, out _hitInfo, RAYLENGTH, (int)layerMask)) {
            _obj = _hitInfo.transform.gameObject;
        }

        // perform 2D collider test
        pos = rayCamera.ScreenToWorldPoint (pos);
        // A zero direction makes this a point query for the 2D collider overlapping that world
        // point.
        _hitInfo2D = Physics2D.Raycast (pos, Vector2.zero, RAYLENGTH, (int)layerMask);
        if (_hitInfo2D.transform != null) {
            // if the first raycast found something, pick the one closest to the camera
            if (_obj != null) {
                // Compares transform z, not hit distance: a 2D object at z 1 beats a 3D one at z
                // 5, and on a tie the 3D object stays.
                if(_hitInfo2D.transform.position.z < _obj.transform.position.z) {
                    _obj = _hitInfo2D.transform.gameObject;
                }
            } else {
                _obj = _hitInfo2D.transform.gameObject;
            }
        }

        return _obj;
	}

	private void Update () {
		UpdateMouseInput ();
	}

    private void UpdateMouseInput () {
        // pos
        Vector3 pos = Input.mousePosition;
        // The hit test uses last frame's stored position, so the hit object lags the pointer by
        // one frame; on the first frame nothing is stored yet and the current position is used.
        if (_lastInputPosition.ContainsKey(MOUSEID)) { pos = _lastInputPosition[MOUSEID]; }
        _lastInputPosition[MOUSEID] = Input.mousePosition;

        // get objects
        _obj = GetGameObjectUnderPoint(pos);
        // Swap previous and current hit so UpdateStates receives last frame's object as lObj.
        _lastObject = _lastObjectList[MOUSEID];
        _lastObjectList[MOUSEID] = _obj;

        // The !_mouseDown guard prevents a second Began; with the button neither pressed, held nor
        // released nothing is dispatched, so In, Out and Over reach objects only while it is held.
        if (Input.GetMouseButtonDown (0) && !_mouseDown) {
            _positionDelta = Vector2.zero;
            _positionPrevious = Input.mousePosition;
            UpdateStates (TouchPhase.Began, MOUSEID, Input.mousePosition, Vector2.zero, _obj, _lastObject);
            _mouseDown = true;
        } else if (Input.GetMouseButtonUp (0)) {
            // Delta is measured from the previous frame's position, e.g. (100,50) to (130,40)
            // gives (30,-10).
            _positionDelta = (Vector2)Input.mousePosition - _positionPrevious;
            _positionPrevious = Input.mousePosition;
            UpdateStates (TouchPhase.Ended, MOUSEID, Input.mousePosition, _positionDelta, _obj, _lastObject);
            _mouseDown = false;
        } else if (_mouseDown) {
            _positionDelta = (Vector2)Input.mousePosition - _positionPrevious;
            _positionPrevious = Input.mousePosition;
            // _mPos holds last frame's mouse position, so a held but unmoved pointer is reported
            // as Stationary.
            if (_mPos != Input.mousePosition) {
                UpdateStates (TouchPhase.Moved, MOUSEID, Input.mousePosition, _positionDelta, _obj, _lastObject);
            } else {
                UpdateStates (TouchPhase.Stationary, MOUSEID, Input.mousePosition, _positionDelta, _obj, _lastObject);
            }
        }

        _mPos = Input.mousePosition;
	}

	private void UpdateTouchInput () {
        // pos
        Vector3 pos;

		foreach (Touch t in Input.touches) {
            pos = t.position;
            if (_lastInputPosition.ContainsKey(t.fingerId)) { pos = _lastInputPosition[t.fingerId]; }
            _lastInputPosition [t.fingerId] = t.position;

            _obj = GetGameObjectUnderPoint (pos);
            
            _lastObject = null;
            if (t.phase != TouchPhase.Began && _lastObjectList.ContainsKey (t.fingerId)) {
                _lastObject = _lastObjectList [t.fingerId];
            }

            UpdateStates (t.phase, t.fingerId, t.rawPosition, t.deltaPosition, _obj, _lastObject);
		}
	}

	private void UpdateStates (TouchPhase phase, int inputIndex, Vector2 position, Vector2 deltaPosition, GameObject cObj = null, GameObject lObj = null) {
        // initial variables
        _cObjValid = cObj != null;
        _lObjValid = lObj != null;
        // Computed before Began overwrites the entry; false when the input has no recorded press
        // or pressed empty space.
        _initalValid = _initialObjectList.ContainsKey(inputIndex) && _initialObjectList[inputIndex] != null;

        // notify system
        Events.instance.Raise(new MouseAndTouchInputEvent(new MouseAndTouchInputData(InputEvents.None, inputIndex, position, deltaPosition)));

        switch (phase) {
            case TouchPhase.Began:
                // Stored even when null, so a press on empty space can later yield UpWithoutDown
                // or nothing, never Up.
                _initialObjectList[inputIndex] = cObj;
                if (_cObjValid) {
                    cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Down, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                }
                _lastObjectList[inputIndex] = cObj;

                break;
            case TouchPhase.Moved:
                // if (this obj is null) and (last is valid), roll off event
                if (!_cObjValid && _lObjValid) {
                    lObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Out, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                } else if (_cObjValid && _lObjValid) {
                    // if this and last are valid - is roll off and roll here
                    if (cObj != lObj) {
                        lObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Out, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                        cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.In, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                    } else {
                        // if this and last are valid and the same - is a motion
                        lObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Move, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                    }
                } else if (_cObjValid && !_lObjValid) {
                    // if this is valid and last is null - is a roll over event
                    cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.In, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                }
                _lastObjectList[inputIndex] = cObj;

                break;
            // An object under the pointer gets Over even if it differs from lObj; Out is sent only
            // when nothing is under the pointer.
            case TouchPhase.Stationary:
                if (_cObjValid && !_lObjValid) {
                    cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.In, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                } else if (_cObjValid) {
                    cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Over, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                } else if (_lObjValid) {
                    lObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Out, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                }
                // keep last the same

                break;
            case TouchPhase.Ended:
            // Canceled is handled as a release, so a cancelled touch still sends Up, UpOutside or
            // UpWithoutDown.
            case TouchPhase.Canceled:
                if(_cObjValid) {
                    if(_initalValid) {
                        // Example: pressed on A and released on B gives B UpWithoutDown and A
                        // UpOutside; released on A gives A Up.
                        if (cObj == _initialObjectList[inputIndex]) {
                            cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.Up, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                        } else {
                            cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.UpWithoutDown, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                            _initialObjectList[inputIndex].SendMessage(MSG, new MouseAndTouchInputData(InputEvents.UpOutside, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                        }
                    } else {
                        cObj.SendMessage(MSG, new MouseAndTouchInputData(InputEvents.UpWithoutDown, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                    }
                } else if(_initalValid) {
                    _initialObjectList[inputIndex].SendMessage(MSG, new MouseAndTouchInputData(InputEvents.UpOutside, inputIndex, position, deltaPosition), SendMessageOptions.DontRequireReceiver);
                }

                // Only touch entries are cleared, so a reused finger id starts fresh; mouse
                // entries must remain because UpdateMouseInput indexes them directly.
                if (inputIndex > MOUSEID) {
                    _initialObjectList.Remove(inputIndex);
                    _lastObjectList.Remove(inputIndex);
                    _lastInputPosition.Remove (inputIndex);
                }

                break;
        }
	}
}
