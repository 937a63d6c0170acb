/*
 * Holds a multiline note for documenting objects in the Inspector; it has no behaviour.
 */
using UnityEngine;
public class GenericMemo : MonoBehaviour {
	[Multiline] public string memo = "Use this to document GameObjects or whatever.";
}
