/*
 * An empty component whose only effect is requiring a Camera on its GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class MainGUICamera : MonoBehaviour {
}
