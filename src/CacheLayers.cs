using UnityEngine;
using IXRORA.Utilities;

/// <summary>
/// Cache layers should be enabled on a camera that renders a 
/// convex background, it will draw the layers selected once
/// in a background texture and then render the rest of the 
/// layers in concave mode with a full pixellight count (as the
/// overhead is not high because you are actually rendering more 
/// convex geometry).
/// 
/// Caveats: it is just some nasty combo of some obscure methods
/// Does not support backgrounds that are replaced during
/// runtime since it will not update (could easily be done so 
/// by handling it inside a custom renderer).
/// </summary>
[RequireComponent(typeof(Camera))]
public class CacheLayers : MonoBehaviour
{
    /// <summary>
    /// Awake destroys the component on platforms outside this mask.
    /// </summary>
    public IXRORA.PlatformMask enableOnPlatforms = IXRORA.Platform.PS4;

    private bool cacheInvalid = false;
    public LayerMask layersToCache;

    Matrix4x4 lastLToW;

    // OnPreRender will be called for this camera too!?! 
    // so we keep track of if this is the camera we want to cache
    private Camera cacheCamera;
    private CaptureDepthToTexture depthCapture;
    RenderTexture renderBuffer;
    CameraClearFlags clearFlags;
    bool bltBackground = false;

    private Material depthCopyMaterial;
    private Material depthToColourMaterial;

    public bool showPreview = false;
    public Rect previewRect = new Rect(0, 0, 200, 200);


    public int pixelLights; // default pixel light count
    private AdjustPixelLightCount pixelLightAdjuster;
    private int origPixelLights;
    /// <summary>
    /// Negative means unset; Awake falls back to pixelLights.
    /// </summary>
    public int cachedCameraPixelLights = -1;
    /// <summary>
    /// -1 marks the path as not yet captured; Start records the real one.
    /// </summary>
    private RenderingPath originalPath = (RenderingPath)(-1);

    void Awake()
    {
        // Destroy is deferred, so the rest of Awake still runs and OnDestroy removes the listener
        // added here.
        if(!enableOnPlatforms.IsSet(IXRORA.CurrentPlatform.Get))
        {
            Destroy(this);
        }

        Events.instance.AddListener<RefreshCameraCacheEvent>(OnRefreshCache);

        if(cachedCameraPixelLights < 0)
            cachedCameraPixelLights = pixelLights;
    }

    void OnDestroy()
    {
        Events.instance.RemoveListener<RefreshCameraCacheEvent>(OnRefreshCache);
        Destroy(renderBuffer);
    }

    /// <summary>
    /// Any RefreshCameraCacheEvent re-renders the cached layers on the next frame the camera is
    /// still.
    /// </summary>
    void OnRefreshCache(RefreshCameraCacheEvent e)
    {
        cacheInvalid = true;
    }

    void Reset()
    {

    }

    private AdjustPixelLightCount cachedPixelLightAdjuster;
    // Use this for initialization
    void Start()
    {
        depthCopyMaterial = CacheLayerMaterials.instance.depthCopyMaterial;
        depthToColourMaterial = CacheLayerMaterials.instance.depthToColourMaterial;

        cacheInvalid = true;
        lastLToW = transform.localToWorldMatrix;
        // Saved before LateUpdate switches them to Nothing, so moving frames and OnDisable can put
        // them back.
        clearFlags = GetComponent<Camera>().clearFlags;
        originalPath = camera.renderingPath;

        // setup background camera
        if(true)
        {
            // Hidden camera that draws only layersToCache into renderBuffer.
            GameObject cached = new GameObject("CachedCamera", typeof(Camera));
            cacheCamera = cached.camera;
            origPixelLights = QualitySettings.pixelLightCount;
            // LateUpdate swaps this adjuster between the cached-camera count while moving and
            // pixelLights while still.
            pixelLightAdjuster = gameObject.AddComponent<AdjustPixelLightCount>();
            pixelLightAdjuster.pixelLightCount = pixelLights;

            // copy camera settings
            cacheCamera.CopyFrom(camera);
            cacheCamera.depth -= 1;
            cacheCamera.cullingMask = layersToCache;

            // make it a child so its the same (unmoving)
            cached.transform.parent = gameObject.transform;
            cached.transform.localPosition = Vector3.zero;
            cached.transform.localRotation = Quaternion.identity;

            // Disabled so it draws only when LateUpdate calls Render for an invalid cache.
            cacheCamera.enabled = false;


            if(camera.actualRenderingPath == RenderingPath.DeferredLighting)
            {
                cacheCamera.renderingPath = RenderingPath.Forward;
            }

            // Depth is needed by the depth-to-colour pass attached below.
            cacheCamera.depthTextureMode = DepthTextureMode.Depth;

            depthCapture = cached.gameObject.AddComponent<CaptureDepthToTexture>();
            depthCapture.depthToColourMat = depthToColourMaterial;

            cachedPixelLightAdjuster = cached.gameObject.AddComponent<AdjustPixelLightCount>();
            cachedPixelLightAdjuster.pixelLightCount = cachedCameraPixelLights;



            // Sized to the screen once at Start; a later resolution change leaves it at the old
            // size. Point filtering keeps the full-screen copy unblended.
            renderBuffer = new RenderTexture(Screen.width, Screen.height, 24);
            renderBuffer.filterMode = FilterMode.Point;
            renderBuffer.Create();

            // Each cache render clears to a solid colour instead of drawing over the previous
            // image.
            cacheCamera.clearFlags = CameraClearFlags.SolidColor;
            cacheCamera.SetTargetBuffers(renderBuffer.colorBuffer, renderBuffer.depthBuffer);
        }
    }

    void LateUpdate()
    {
        // Moving camera: the cache is stale, so all layers render live and the cache is marked for
        // a re-render once movement stops.
        if(lastLToW != transform.localToWorldMatrix)
        {
            pixelLightAdjuster.pixelLightCount = cachedCameraPixelLights;
            cacheInvalid = true;
            lastLToW = transform.localToWorldMatrix;

            camera.cullingMask = camera.cullingMask | layersToCache; // default
            camera.clearFlags = clearFlags;             // default
            bltBackground = false;
        }
        else
        {
            pixelLightAdjuster.pixelLightCount = pixelLights;

            // The background is re-rendered once per invalidation, not on every still frame.
            if(cacheInvalid)
            {
                cachedPixelLightAdjuster.pixelLightCount = cachedCameraPixelLights;
                cacheCamera.Render();
            }
            cacheInvalid = false;

            // OnDisable is the only place originalPath is restored.
            camera.renderingPath = RenderingPath.Forward;  

            // Cached layers are dropped from this camera and nothing is cleared, so the copied
            // background stays under the live layers.
            camera.cullingMask = camera.cullingMask & ~layersToCache;
            camera.clearFlags = CameraClearFlags.Nothing;

            bltBackground = true;
        }
    }

    void OnPreRender()
    {
        // Before this camera draws, copies cached colour with its depth; a null target means the
        // screen.
        if(bltBackground)
        {
            RenderTexture target = null;

            RenderBuffer cachedColour = Graphics.activeColorBuffer;
            RenderBuffer cachedDepth = Graphics.activeDepthBuffer;

            depthCopyMaterial.mainTexture = renderBuffer;
            depthCopyMaterial.SetTexture("DepthTexture", depthCapture.depthAsColour);
            Graphics.Blit(renderBuffer, target, depthCopyMaterial);
        }
    }

    void OnEnable()
    {
        cacheInvalid = true;
    }

    /// <summary>
    /// Returns the camera to full culling, its own clear flags, path and pixel light count.
    /// </summary>
    void OnDisable()
    {
        camera.cullingMask = camera.cullingMask | layersToCache; // default
        camera.clearFlags = clearFlags;
        camera.renderingPath = originalPath;

        if(pixelLightAdjuster)
        {
            pixelLightAdjuster.pixelLightCount = origPixelLights;
        }
    }
}
