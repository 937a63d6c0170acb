using UnityEngine;

/// <summary>
/// This class is used to declare some offset values. It is a generic class that can be
/// used in different situations where an offset value is needed.
/// </summary>
public class GenericOffset : MonoBehaviour
{
	[Multiline] public string memo = "This is used to define a generic \"offset\" value.";
	/// <summary>
	/// Nothing here acts on this value; it is only stored.
	/// </summary>
	public Vector3 offset;

}
