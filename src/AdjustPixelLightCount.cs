/*
 * Overrides the global pixel light count only while this camera renders: OnPreCull saves and
 * replaces it, and OnPostRender restores the saved value.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class AdjustPixelLightCount : MonoBehaviour
{
    public int pixelLightCount;
    private int prevValue;

    void OnPreCull()
    {
        prevValue = QualitySettings.pixelLightCount;
        QualitySettings.pixelLightCount = pixelLightCount;
    }

    void OnPostRender()
    {
        QualitySettings.pixelLightCount = prevValue;
    }
}
