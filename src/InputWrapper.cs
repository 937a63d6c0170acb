/*
 * A lazily created singleton that passes button-down queries straight to Input.GetButtonDown.
 */
using UnityEngine;

public class InputWrapper
{
	private static InputWrapper instance;

	public static InputWrapper Instance
	{
		get
		{
			if (instance == null)
				instance = new InputWrapper();
			return instance;
		}
	}

	public bool GetButtonDown(string buttonName)
	{
		return Input.GetButtonDown(buttonName);
	}
}
