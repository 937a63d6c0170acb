/*
 * Tests screen, input, camera and layout components by building them in the scene host, driving
 * the mouse, screen height, platform and level loads, and stepping frames. Recorder is attached to
 * objects to log the pointer events they receive and count pre-render calls; Probe reads quality
 * and fog settings while its camera renders. Screen height starts at 768, as the half-height ortho
 * size of 384 shows.
 */
using System.Collections.Generic;
using IXRORA;
using IXRORA.Cam;
using IXRORA.Gui;
using IXRORA.Gui.Layout;
using IXRORA.Utilities;
using UnityEngine;
using Xunit;
using InputEvents = MouseAndTouchInput.InputEvents;

/// <summary>
/// Records, in order, the input event type of each pointer event this object receives, and counts
/// OnPreRender calls.
/// </summary>
public class Recorder : MonoBehaviour
{
	public List<InputEvents> inputs = new List<InputEvents>();
	public int renders;

	void OnInputEvent(MouseAndTouchInput.MouseAndTouchInputData data) { inputs.Add(data.eventType); }
	void OnPreRender() { renders++; }
}

public class ScreenTests : Scene
{
	[Fact]
	public void LoadScreenShowsAndHidesOnEventsAndSurvivesALevelLoad()
	{
		// The cover renderer is hidden after the first frame, show and hide events switch it, and
		// a level load hides it while the screen survives. That gives two shows and three hides:
		// the first frame's, the Hide event's and the load's.
		var screen = Make("Load", typeof(LoadScreen));
		var cover = new GameObject("Cover", typeof(Renderer));
		cover.transform.parent = screen.transform;
		int shown = 0, hidden = 0;
		Events.EventDelegate<LoadScreenActivated> onShown = e => shown++;
		Events.EventDelegate<LoadScreenDeactivated> onHidden = e => hidden++;
		Events.instance.AddListener(onShown);
		Events.instance.AddListener(onHidden);
		screen.SetActive(true);
		Host.Step();
		Assert.False(cover.renderer.enabled);
		Events.instance.Raise(new ShowLoadScreen());
		Assert.True(cover.renderer.enabled);
		Events.instance.Raise(new HideLoadScreen());
		Assert.False(cover.renderer.enabled);
		Events.instance.Raise(new ShowLoadScreen());
		Host.LoadLevel(1);
		Events.instance.RemoveListener(onShown);
		Events.instance.RemoveListener(onHidden);
		Assert.True(screen);
		Assert.False(cover.renderer.enabled);
		Assert.Equal(2, shown);
		Assert.Equal(3, hidden);
	}

	[Fact]
	public void LevelLoadingScreenSurvivesTheLoadThenFadesOutAndGoes()
	{
		var go = Make("Loading", typeof(LevelLoadingScreen));
		var loading = go.GetComponent<LevelLoadingScreen>();
		loading.texture = new Texture();
		// While the screen draws, GUI.depth reads the screen's depth.
		loading.depth = -5;
		loading.fadeOutTime = 0.2f;
		go.SetActive(true);
		Frames(3);
		Assert.Equal(-5, GUI.depth);
		// The 0.2 s fade outlasts two 0.1 s frames after the load and is over within four, when
		// the object is destroyed.
		Host.LoadLevel(2);
		Assert.True(go);
		Frames(2);
		Assert.True(go);
		Frames(2);
		Assert.False(go);

		// With a fade time of 0, the screen is gone one frame after the load message.
		var instant = Add<LevelLoadingScreen>();
		instant.texture = new Texture();
		instant.fadeOutTime = 0;
		Host.Step();
		instant.SendMessage("OnLevelWasLoaded", 3);
		Host.Step();
		Assert.False(instant);
	}

	[Fact]
	public void MouseAndTouchInputSendsPointerEventsToObjectsUnderIt()
	{
		Camera cam = MainCamera(new Vector3(0, 0, -10));
		cam.isOrthoGraphic = true;
		var input = Make("Input", typeof(MouseAndTouchInput)).GetComponent<MouseAndTouchInput>();
		input.layerMask = -1;
		input.gameObject.SetActive(true);
		var a = new GameObject("A", typeof(BoxCollider), typeof(Recorder)).GetComponent<Recorder>();
		var b = new GameObject("B", typeof(BoxCollider), typeof(Recorder)).GetComponent<Recorder>();
		b.transform.position = new Vector3(2, 0, 0);
		int raised = 0;
		Events.EventDelegate<MouseAndTouchInput.MouseAndTouchInputEvent> onInput = e => raised++;
		Events.instance.AddListener(onInput);
		// (512, 384) lies over A at the origin and x 666 over B, as the recorded events show.
		var atA = new Vector3(512, 384, 0);
		var atB = new Vector3(666, 384, 0);
		Input.mousePosition = atA;
		Host.Step();
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.mousePosition = atB;
		Host.Step();
		Input.mousePosition = atB + new Vector3(1, 0, 0);
		Host.Step();
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
		Input.mousePosition = atA;
		Host.Step();
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
		Events.instance.RemoveListener(onInput);
		// A gets Down, then Move while dragged, Out when the pointer leaves, UpOutside on release
		// over B, then a plain Down and Up. B sees In and Over, but only UpWithoutDown, because
		// the press began on A.
		Assert.Equal(new[] { InputEvents.Down, InputEvents.Move, InputEvents.Out, InputEvents.UpOutside, InputEvents.Down, InputEvents.Up }, a.inputs);
		Assert.Equal(new[] { InputEvents.In, InputEvents.Over, InputEvents.UpWithoutDown }, b.inputs);
		Assert.Equal(7, raised);
	}

	[Fact]
	public void MouseAndTouchInputReleasesFromNothingOrOverNothing()
	{
		MainCamera(new Vector3(0, 0, -10)).isOrthoGraphic = true;
		var input = Make("Input", typeof(MouseAndTouchInput)).GetComponent<MouseAndTouchInput>();
		input.layerMask = -1;
		input.gameObject.SetActive(true);
		var a = new GameObject("A", typeof(BoxCollider), typeof(Recorder)).GetComponent<Recorder>();
		// (100, 100) misses A, so the press starts over nothing and releasing over A gives only
		// UpWithoutDown. A drag from A to x -5 off screen then ends in UpOutside.
		Input.mousePosition = new Vector3(100, 100, 0);
		Host.Step();
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.mousePosition = new Vector3(512, 384, 0);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
		Assert.Equal(new[] { InputEvents.UpWithoutDown }, a.inputs);
		Input.SetMouseButton(0, true);
		Host.Step();
		Input.mousePosition = new Vector3(-5, 100, 0);
		Host.Step();
		Input.SetMouseButton(0, false);
		Host.Step();
		Assert.Equal(new[] { InputEvents.UpWithoutDown, InputEvents.Down, InputEvents.Move, InputEvents.UpOutside }, a.inputs);
	}

	[Fact]
	public void OnClickEnableAndHoverColourRespondToThePointer()
	{
		var target = new GameObject("Target");
		target.SetActive(false);
		var click = Add<OnClickEnable>();
		click.target = target;
		click.gameObject.AddComponent<BoxCollider>();
		click.gameObject.AddComponent<Renderer>();
		click.gameObject.AddComponent<OnHover_ChangeColour>();
		MainCamera(new Vector3(0, 0, -10));
		// Yellow while hovered, green while pressed, white once the pointer leaves. The target is
		// switched on only when the button goes up, even though the pointer is off the object by
		// then.
		Input.mousePosition = new Vector3(512, 384, 0);
		Host.Step();
		Assert.Equal(Color.yellow, click.renderer.material.color);
		Input.SetMouseButton(0, true);
		Host.Step();
		Assert.Equal(Color.green, click.renderer.material.color);
		Input.mousePosition = new Vector3(900, 384, 0);
		Host.Step();
		Assert.Equal(Color.white, click.renderer.material.color);
		Assert.False(target.activeSelf);
		Input.SetMouseButton(0, false);
		Host.Step();
		Assert.True(target.activeSelf);

		target.SetActive(false);
		// With defaultChoice on, pressing Power switches the target on without the pointer.
		click.defaultChoice = true;
		Press("Power");
		Assert.True(target.activeSelf);
	}

	/// <summary>
	/// The camera is configured inactive with a solid clear, layer 8 to cache and 2 pixel lights,
	/// so CacheLayers sees these settings when it starts. CacheLayerMaterials is added first to
	/// supply the depth-copy material.
	/// </summary>
	static CacheLayers Cached(Platform platform)
	{
		var materials = Add<CacheLayerMaterials>();
		materials.depthCopyMaterial = new Material();
		Camera cam = MainCamera(Vector3.zero);
		cam.gameObject.SetActive(false);
		cam.clearFlags = CameraClearFlags.SolidColor;
		var cache = cam.gameObject.AddComponent<CacheLayers>();
		cache.enableOnPlatforms = platform;
		cache.layersToCache = 1 << 8;
		cache.pixelLights = 2;
		cam.gameObject.SetActive(true);
		return cache;
	}

	[Fact]
	public void CacheLayersRendersTheCachedLayersOnceWhileStill()
	{
		CacheLayers cache = Cached(Platform.Linux);
		Camera cam = cache.camera;
		Host.Step();
		// The CachedCamera child exists after the first frame; a Recorder on it counts its
		// renders.
		var cached = cache.transform.FindChild("CachedCamera").gameObject.AddComponent<Recorder>();
		Frames(3);
		Assert.Equal(0, cached.renders);
		// While the camera is still, it drops layer 8 from its mask and stops clearing, and the
		// depth-copy material gets a texture. The cached camera renders only on a refresh, once
		// each time.
		Assert.Equal(0, cam.cullingMask & (1 << 8));
		Assert.Equal(CameraClearFlags.Nothing, cam.clearFlags);
		Assert.NotNull(CacheLayerMaterials.instance.depthCopyMaterial.mainTexture);
		RefreshCameraCacheEvent.Raise();
		Frames(3);
		Assert.Equal(1, cached.renders);

		// Moving the camera restores the full mask and solid clear, and the cache renders once
		// more.
		cam.transform.position = new Vector3(1, 0, 0);
		Host.Step();
		Assert.Equal(-1, cam.cullingMask);
		Assert.Equal(CameraClearFlags.SolidColor, cam.clearFlags);
		Frames(2);
		Assert.Equal(2, cached.renders);

		// Disabling leaves the full mask, the player-settings rendering path and a pixel light
		// count of 4, not the 2 set on the cache.
		cache.enabled = false;
		Assert.Equal(-1, cam.cullingMask);
		Assert.Equal(RenderingPath.UsePlayerSettings, cam.renderingPath);
		Assert.Equal(4, cam.GetComponent<AdjustPixelLightCount>().pixelLightCount);
	}

	[Fact]
	public void CacheLayersRemovesItselfOffItsPlatforms()
	{
		// On a platform outside enableOnPlatforms, the component destroys itself within a frame
		// and makes no CachedCamera. A refresh afterwards still runs.
		CacheLayers cache = Cached(Platform.PS4);
		Host.Step();
		Assert.False(cache);
		Assert.Null(cache.transform.FindChild("CachedCamera"));
		RefreshCameraCacheEvent.Raise();
	}

	[Fact]
	public void PixelLightsAndFogHoldOnlyWhileTheirCameraRenders()
	{
		Camera cam = MainCamera(Vector3.zero);
		cam.gameObject.AddComponent<AdjustPixelLightCount>().pixelLightCount = 1;
		cam.gameObject.AddComponent<SetCameraFogEnable>().fogEnabled = true;
		var seen = new List<object>();
		cam.gameObject.AddComponent<Probe>().seen = seen;
		Host.Step();
		// During the camera's render the probe sees 1 light and fog on; outside it, the pixel
		// light count is 4 and fog is off.
		Assert.Equal(new object[] { 1, true }, seen);
		Assert.Equal(4, QualitySettings.pixelLightCount);
		Assert.False(RenderSettings.fog);
	}

	public class Probe : MonoBehaviour
	{
		public List<object> seen;

		void OnPreRender()
		{
			seen.Add(QualitySettings.pixelLightCount);
			seen.Add(RenderSettings.fog);
		}
	}

	static ApplyPostEffectAA PostEffect()
	{
		var go = Make("AA", typeof(ApplyPostEffectAA));
		var aa = go.GetComponent<ApplyPostEffectAA>();
		aa.mode = AAMode.DLAA;
		aa.dlaaShader = new Shader();
		go.SetActive(true);
		return aa;
	}

	[Fact]
	public void ApplyPostEffectAAGivesTheMainCameraTheEffect()
	{
		// AA applies on WindowsPlayer with the setting on, and the effect copies its mode and
		// shader from the ApplyPostEffectAA component.
		Application.platform = RuntimePlatform.WindowsPlayer;
		GameSettings.IsAAEnabled = true;
		Camera first = MainCamera(Vector3.zero);
		ApplyPostEffectAA aa = PostEffect();
		ApplyPostEffectAA.Refresh();
		var effect = first.GetComponent<AntialiasingAsPostEffect>();
		Assert.Equal(AAMode.DLAA, effect.mode);
		Assert.Same(aa.dlaaShader, effect.dlaaShader);

		Camera next = null;
		// The instance survives the load and gives the new main camera the effect. Turning the
		// setting off and refreshing removes the effect after a frame.
		Host.LoadLevel(1, () => next = MainCamera(Vector3.zero));
		Assert.Same(aa, ApplyPostEffectAA.Instance);
		Assert.NotNull(next.GetComponent<AntialiasingAsPostEffect>());
		GameSettings.IsAAEnabled = false;
		ApplyPostEffectAA.Refresh();
		Host.Step();
		Assert.Null(next.GetComponent<AntialiasingAsPostEffect>());
	}

	[Fact]
	public void ApplyPostEffectAAStaysSingleAndOffOtherPlatforms()
	{
		GameSettings.IsAAEnabled = true;
		Camera cam = MainCamera(Vector3.zero);
		ApplyPostEffectAA aa = PostEffect();
		// A second instance destroys itself within a frame. Before the platform is set to PS4, a
		// refresh adds no effect; on PS4 it does.
		ApplyPostEffectAA second = PostEffect();
		Host.Step();
		Assert.False(second);
		ApplyPostEffectAA.Refresh();
		Assert.Null(cam.GetComponent<AntialiasingAsPostEffect>());
		Application.platform = RuntimePlatform.PS4;
		ApplyPostEffectAA.Refresh();
		Assert.NotNull(cam.GetComponent<AntialiasingAsPostEffect>());
		// A static setting, turned back off so later tests start without AA.
		GameSettings.IsAAEnabled = false;
	}

	[Fact]
	public void CameraShakeShakesTheMainCameraThenPutsItBack()
	{
		Camera cam = MainCamera(new Vector3(0, 0, -10));
		// After one 0.1 s step the camera is offset by at most 0.5 in x and y, with z unchanged,
		// through a single iTween. Six more frames end the 0.6 s shake and put the camera back.
		Add<CameraShake>().duration = 0.6f;
		Host.Step(0.1f);
		Vector3 moved = cam.transform.position;
		Assert.True(moved.x >= -0.5f && moved.x <= 0.5f && moved.y >= -0.5f && moved.y <= 0.5f && moved.z == -10);
		Assert.Single(cam.GetComponents<iTween>());
		Frames(6);
		Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
		Assert.Empty(cam.GetComponents<iTween>());

		var particles = Add<CameraShakeOnParticlePlay>();
		// A particle system that is playing starts a shake within three frames. The settings
		// instance supplies defaults, such as a block duration of 0.3, without logging a
		// missing-settings message.
		particles.particleSystem.isPlaying = true;
		Frames(3);
		Assert.Single(cam.GetComponents<iTween>());
		Assert.NotNull(CameraShakeSettings.Instance.criticalHits.Stun);
		Assert.Equal(0.3f, CameraShakeSettings.Instance.block.duration);
		Assert.DoesNotContain("Missing Camera Shake Settings", log.ToString());
	}

	[Fact]
	public void CameraShakeSkipsWhenSlowedZeroOrBusyAndStops()
	{
		Camera cam = MainCamera(Vector3.zero);
		// No shake starts while time is slowed, or with a last argument of 0. A second start
		// during a shake adds no second iTween, and StopShake removes the tween and restores the
		// position.
		Time.timeScale = 0.5f;
		CameraShake.StartShake(1, 1, 1);
		Time.timeScale = 1;
		CameraShake.StartShake(1, 1, 0);
		Assert.Empty(cam.GetComponents<iTween>());
		CameraShake.StartShake(CameraShakeSettings.Instance.block);
		CameraShake.StartShake(1, 1, 1);
		Assert.Single(cam.GetComponents<iTween>());
		Host.Step();
		CameraShake.StopShake();
		Host.Step();
		Assert.Empty(cam.GetComponents<iTween>());
		Assert.Equal(Vector3.zero, cam.transform.position);
	}

	[Fact]
	public void AutoSetOrthoSizeUsesHalfTheScreenHeight()
	{
		var cam = Make("Camera", typeof(Camera)).camera;
		cam.isOrthoGraphic = true;
		var auto = cam.gameObject.AddComponent<AutoSetOrthoSize>();
		cam.gameObject.SetActive(true);
		Assert.Equal(384f, cam.orthographicSize);
		// An odd height gives 300, not 300.5.
		Screen.height = 601;
		Host.Step();
		Assert.Equal(300f, cam.orthographicSize);

		// Once the camera is no longer orthographic, the component disables itself and logs the
		// requirement.
		cam.isOrthoGraphic = false;
		Host.Step();
		Assert.False(auto.enabled);
		Assert.Contains("requires an Orthographic Camera", log.ToString());
	}

	[Fact]
	public void BillboardFacesTheMainCamera()
	{
		Camera cam = MainCamera(Vector3.zero);
		cam.transform.rotation = Quaternion.Euler(30, 45, 0);
		var board = Add<Billboard>();
		Host.Step();
		// The board takes the camera's rotation turned 180° about y. OnValidate applies it once
		// and clears updateInEditor.
		Assert.True(board.transform.rotation == cam.transform.rotation * Quaternion.Euler(0, 180, 0));
		board.transform.rotation = Quaternion.identity;
		board.updateInEditor = true;
		board.SendMessage("OnValidate");
		Assert.False(board.updateInEditor);
		Assert.True(board.transform.rotation == cam.transform.rotation * Quaternion.Euler(0, 180, 0));
	}

	[Fact]
	public void GenericLayoutPlacesByPositionOrScreenShare()
	{
		var parent = new GameObject("Parent");
		parent.transform.localScale = new Vector3(2, 2, 1);
		var layout = Make("Layout", typeof(GenericLayout)).GetComponent<GenericLayout>();
		layout.transform.parent = parent.transform;
		layout.transform.localPosition = new Vector3(0, 0, 7);
		// Percent positions depend on the screen and the parent's scale, and the layout's z of 7
		// is kept. Re-enabling recomputes the position after the height change, giving (120, 160).
		layout.positionAsPercentage = true;
		layout.position = new Vector2(0.25f, 0.5f);
		layout.gameObject.SetActive(true);
		Assert.Equal(new Vector3(128, 192, 7), layout.transform.localPosition);
		Screen.height = 600;
		layout.enabled = false;
		layout.enabled = true;
		Assert.Equal(new Vector3(120, 160, 7), layout.transform.localPosition);

		// With percentages off, position is used as-is for the local position of targetObject
		// rather than the layout's own transform.
		layout.positionAsPercentage = false;
		layout.targetObject = new GameObject("Target");
		layout.enabled = false;
		layout.enabled = true;
		Assert.Equal(new Vector3(0.25f, 0.5f, 7), layout.targetObject.transform.localPosition);
	}

	static Renderer Box(string name, Vector3 at, Vector3 size)
	{
		var r = new GameObject(name, typeof(Renderer)).renderer;
		r.transform.position = at;
		r.transform.localScale = size;
		return r;
	}

	/// <summary>
	/// Aligned objects are scaled to 2 × 2, so they sit one unit out from the edge they align to.
	/// For example, the 4 × 2 target at the origin spans x -2..2 and y -1..1, so topLeft puts the
	/// object at (-2 − 1, 1 + 1) = (-3, 2).
	/// </summary>
	static AlignToRenderBounds2D Align(Renderer to, AlignToRenderBounds2D.AlignTo side)
	{
		var go = Make("Aligned", typeof(AlignToRenderBounds2D));
		go.transform.localScale = new Vector3(2, 2, 1);
		var align = go.GetComponent<AlignToRenderBounds2D>();
		align.alignTo = to;
		align.alignType = side;
		go.SetActive(true);
		return align;
	}

	[Fact]
	public void AlignToRenderBounds2DFollowsChainsAndMovingBounds()
	{
		Renderer target = Box("Target", Vector3.zero, new Vector3(4, 2, 1));
		AlignToRenderBounds2D middle = Align(target, AlignToRenderBounds2D.AlignTo.topLeft);
		AlignToRenderBounds2D outer = Align(middle.renderer, AlignToRenderBounds2D.AlignTo.middleRight);
		outer.offset = new Vector2(0, 1);
		// Outer aligns to middle's bounds (x -4..-2, y 1..3): middleRight gives (-2 + 1, 2), and
		// the offset of (0, 1) makes it (-1, 3).
		Host.Step();
		Assert.Equal(new Vector3(-3, 2, 0), middle.transform.position);
		Assert.Equal(new Vector3(-1, 3, 0), outer.transform.position);
		target.transform.position = new Vector3(10, 0, 0);
		Host.Step();
		// The chain follows a moved target within one frame: middle moves to (7, 2) and outer to
		// (9, 3).
		Assert.Equal(new Vector3(9, 3, 0), outer.transform.position);
	}

	[Fact]
	public void AlignToRenderBounds2DPlacesOnEachSide()
	{
		Renderer target = Box("Target", Vector3.zero, new Vector3(4, 2, 1));
		var sides = new[] { AlignToRenderBounds2D.AlignTo.top, AlignToRenderBounds2D.AlignTo.middle, AlignToRenderBounds2D.AlignTo.bottomLeft, AlignToRenderBounds2D.AlignTo.bottomRight, AlignToRenderBounds2D.AlignTo.none };
		var places = new[] { new Vector3(0, 2, 0), Vector3.zero, new Vector3(-3, -2, 0), new Vector3(3, -2, 0), new Vector3(5, 5, 5) };
		for (int i = 0; i < sides.Length; i++)
		{
			AlignToRenderBounds2D align = Align(target, sides[i]);
			align.transform.position = new Vector3(5, 5, 5);
			align.Layout();
			Assert.Equal(places[i], align.transform.position);
		}
		// With no target, Layout logs instead of moving anything.
		Align(null, AlignToRenderBounds2D.AlignTo.top).Layout();
		Assert.Contains("Need to align to another object", log.ToString());
	}

	[Fact]
	public void RenderQueueSetterAddsItsAncestorsIndexesWithinItsLevels()
	{
		var top = Make("Top", typeof(RenderQueueSetter));
		top.GetComponent<RenderQueueSetter>().renderQueueIndex = 1000;
		var mid = new GameObject("Mid", typeof(RenderQueueSetter));
		mid.GetComponent<RenderQueueSetter>().renderQueueIndex = 3000;
		mid.transform.parent = top.transform;
		var leaf = new GameObject("Leaf", typeof(Renderer));
		leaf.renderer.materials = new[] { new Material(), new Material() };
		leaf.SetActive(false);
		var setter = leaf.AddComponent<RenderQueueSetter>();
		setter.renderQueueIndex = 2;
		leaf.transform.parent = mid.transform;
		leaf.SetActive(true);
		top.SetActive(true);
		// The leaf's queue is its own index plus each ancestor setter's: 2 + 3000 + 1000 = 4002.
		// Limiting checkParentLevels to 1 counts only Mid, giving 2 + 3000 = 3002.
		Assert.Equal(4002, leaf.renderer.materials[1].renderQueue);
		setter.checkParentLevels = 1;
		setter.SendMessage("OnTextParseComplete");
		Assert.Equal(3002, setter.currentRenderQueueSetting);
		Assert.Equal(3002, leaf.renderer.materials[0].renderQueue);
	}

	[Fact]
	public void GenericItweenTriggerEnablesScriptsAndPausesTheTween()
	{
		var go = Make("Tweened", typeof(GenericItweenTrigger));
		var first = go.AddComponent<Recorder>();
		var second = go.AddComponent<Recorder>();
		first.enabled = second.enabled = false;
		var trigger = go.GetComponent<GenericItweenTrigger>();
		trigger.tweenEvents = new[] {
			new GenericItweenTrigger.TweenEvents { minTriggerPercentage = 0.2f, pauseTween = true, minPauseTime = 0.5f, maxPauseTime = 0.5f, scriptToEnable = first },
			new GenericItweenTrigger.TweenEvents { minTriggerPercentage = 0.6f, scriptToEnable = second } };
		go.SetActive(true);
		// A 1 s shake. Past 20%, the first event enables first and pauses the tween for 0.5 s, so
		// the percentage holds over three 0.1 s frames. Once the tween resumes and passes 60%, the
		// second script is enabled and the trigger disables itself with no events left.
		iTween.ShakePosition(go, iTween.Hash("x", 1f, "time", 1f));
		go.SendMessage("OnTweenStart");
		Frames(4);
		Assert.True(first.enabled);
		Assert.False(go.GetComponent<iTween>().enabled);
		float held = go.GetComponent<iTween>().currentPercentage;
		Frames(3);
		Assert.Equal(held, go.GetComponent<iTween>().currentPercentage);
		Assert.False(second.enabled);
		Frames(8);
		Assert.True(second.enabled);
		Assert.False(trigger.enabled);
	}
}
