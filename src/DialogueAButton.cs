/*
 * Forwards a mouse release to the parent's DialogueCharacter via aButtonClicked.
 */
using UnityEngine;

public class DialogueAButton : MonoBehaviour
{	
	void OnMouseUp()
	{
		transform.parent.gameObject.GetComponent<DialogueCharacter>().aButtonClicked();
	}
}
