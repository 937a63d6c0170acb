// Stand-in for the antialiasing image effect: its shader fields and mode only; it draws nothing.
using UnityEngine;

public enum AAMode
{
	SSAA,
	DLAA,
	NFAA,
	FXAAII,
	FXAAIII,
	FXAAPreset2,
	FXAAPreset3
}

public class AntialiasingAsPostEffect : MonoBehaviour
{
	public AAMode mode;
	public Shader ssaaShader, dlaaShader, nfaaShader, shaderFXAAII, shaderFXAAIII, shaderFXAAPreset2, shaderFXAAPreset3;
}
