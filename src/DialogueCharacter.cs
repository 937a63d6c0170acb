using UnityEngine;

public class DialogueCharacter : MonoBehaviour
{
	/// <summary>
	/// The A button closes this character's dialogue.
	/// </summary>
	public void aButtonClicked()
	{
		gameObject.SetActive(false);
	}
}
