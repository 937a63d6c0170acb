using UnityEngine;

/// <summary>
/// The materials CacheLayers draws its cached background with, set in the scene.
/// </summary>
public class CacheLayerMaterials : MonoBehaviour
{
	public static CacheLayerMaterials instance;

	public Material depthCopyMaterial;
	public Material depthToColourMaterial;

	void Awake()
	{
		instance = this;
	}
}
