using UnityEngine;

public class Plunger : MonoBehaviour
{
	/// <summary>
	/// Where the ball is launched from.
	/// </summary>
	public Vector3 LaunchPosition
	{
		get { return transform.position; }
	}
}
