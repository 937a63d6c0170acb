/*
 * Keeps the main camera's anti-aliasing post effect in step with the game's AA setting. One
 * persistent instance holds the shaders and mode. After each level load, and on each Refresh call,
 * the effect is added to the main camera if AA is on and it is absent, or removed if AA is off and
 * it is present.
 */
using UnityEngine;

public class ApplyPostEffectAA : MonoBehaviour
{
	public AAMode mode;

	public Shader ssaaShader;
	public Shader dlaaShader;
    public Shader nfaaShader;
    public Shader shaderFXAAII;
    public Shader shaderFXAAIII;
    public Shader shaderFXAAPreset2;
    public Shader shaderFXAAPreset3;

    public static ApplyPostEffectAA Instance { get; private set; }

    public static bool IsAAOn
    {
        get { return GameSettings.IsAAEnabled; }
    }

    public static bool CamHasAA
    {
        get 
        {
            // With no main camera this reports true, so Refresh tries only a removal, which
            // returns early, and never an add.
            if(Camera.main == null)
                return true;

            return Camera.main.GetComponent<AntialiasingAsPostEffect>() != null; 
        }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;

            DontDestroyOnLoad(this);

        }
        else
        {
            // Any later copy destroys its whole game object, so the shader settings come from the
            // first instance.
            Destroy(this.gameObject);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if(IsAAOn && !CamHasAA)
        {
            AddAAToMainCamera();
        }

    }

    static void AddAAToMainCamera()
    {
        if (Instance == null)
        {
            return;
        }

        // Outside the two platforms listed the component is not added, so CamHasAA stays false and
        // each Refresh with AA on tries again.
        if (!(IXRORA.CurrentPlatform.Get == IXRORA.Platform.PS4
            || IXRORA.CurrentPlatform.Get == IXRORA.Platform.Windows))
        {
            return;
        }

        AntialiasingAsPostEffect aaEffect = Camera.main.gameObject.AddComponent<AntialiasingAsPostEffect>();

        aaEffect.ssaaShader = Instance.ssaaShader;
		aaEffect.dlaaShader = Instance.dlaaShader;
        aaEffect.nfaaShader = Instance.nfaaShader;
        aaEffect.shaderFXAAPreset2 = Instance.shaderFXAAPreset2;
        aaEffect.shaderFXAAPreset3 = Instance.shaderFXAAPreset3;
        aaEffect.shaderFXAAII = Instance.shaderFXAAII;
        aaEffect.shaderFXAAIII = Instance.shaderFXAAIII;

		aaEffect.mode = Instance.mode;

    }

    static void RemoveAAFromMainCamera()
    {
        if(Camera.main == null)
            return;

        Destroy(Camera.main.gameObject.GetComponent<AntialiasingAsPostEffect>());
    }

    public static void Refresh()
    {
        if(IsAAOn && !CamHasAA)
        {
            AddAAToMainCamera();
        }
        else if(!IsAAOn && CamHasAA)
        {
            RemoveAAFromMainCamera();
        }
    }
}
