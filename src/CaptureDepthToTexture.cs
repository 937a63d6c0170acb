/*
 * After its camera renders, draws the depth-to-colour material into a colour render texture, sized
 * to the screen at Start, which other components read through depthAsColour. The texture and a
 * small dummy source are created in Start and destroyed with the component.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CaptureDepthToTexture : MonoBehaviour
{
    [HideInInspector]
    public RenderTexture depthAsColour;
    private Texture2D _dummyTex;

    public Material depthToColourMat;

    // Use this for initialization
    void Start()
    {
        depthAsColour = new RenderTexture(Screen.width, Screen.height, 0, RenderTextureFormat.ARGB32);
        depthAsColour.filterMode = FilterMode.Point;

        // seems to be needed for the Graphic.blit to actually render...
        _dummyTex = new Texture2D(4, 4);
    }

    void OnPostRender()
    {
        Graphics.Blit(_dummyTex, depthAsColour, depthToColourMat);
    }

    void OnDestroy()
    {
        Destroy(depthAsColour);
        Destroy(_dummyTex);
    }
}
