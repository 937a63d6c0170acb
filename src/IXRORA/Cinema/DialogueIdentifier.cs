/*
 * Attaches a single inspector-set integer identifier to a game object.
 */
using UnityEngine;

namespace IXRORA.Cinema
{
	public class DialogueIdentifier : MonoBehaviour
	{
		public int identifier;
	}
}
