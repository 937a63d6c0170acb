using UnityEngine;

namespace IXRORA.Utilities {
// This is attached to cameras so that we only have to worry about enabling and
// disabling the fog in one place			
[RequireComponent(typeof(Camera))]
public class SetCameraFogEnable : MonoBehaviour
{
	public bool fogEnabled = false;

	private bool revertFogState;
	
	void OnPreRender() 
	{
		// Saves the global fog setting so other cameras still render with it unchanged.
		revertFogState = RenderSettings.fog;
		RenderSettings.fog = fogEnabled;
	}

	void OnPostRender() 
	{
		RenderSettings.fog = revertFogState;
	}
}
}
