// Stand-in for the Unity engine (UnityEngine): the plain parts the scripts use. Nothing is drawn,
// simulated or heard; renderers, cameras, colliders and sounds only keep their settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
}

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] _materials;

		public Material[] materials
		{
			get { return _materials ?? (_materials = new[] { new Material() }); }
			set { _materials = value; }
		}

		public Material material
		{
			get { return materials[0]; }
			set { materials[0] = value; }
		}

		/// <summary>
		/// A unit box at the transform's position, scaled by its lossy scale.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				// Unlike Unity, which takes the mesh's bounds in world space, this box ignores
				// rotation and any mesh.
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Material : Object
	{
		public int renderQueue = 2000;
		public Color color = Color.white;
		public Texture mainTexture;
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

		public void SetTexture(string propertyName, Texture texture)
		{
			// Kept apart from mainTexture, so setting "_MainTex" here leaves mainTexture
			// unchanged, unlike Unity.
			textures[propertyName] = texture;
		}
	}

	public class Shader : Object { }
	public class Texture : Object { }
	public class Sprite : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { }
	}

	public struct RenderBuffer { }

	public class RenderTexture : Texture
	{
		public FilterMode filterMode;
		public RenderBuffer colorBuffer, depthBuffer;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.ARGB32) { }

		public bool Create() { return true; }
	}

	public static class Graphics
	{
		public static RenderBuffer activeColorBuffer, activeDepthBuffer;

		/// <summary>
		/// Empty: nothing is copied into dest, where Unity renders source through mat into it.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;

		public static void Label(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	public class Camera : Behaviour
	{
		public float depth, orthographicSize = 5f;
		public bool isOrthoGraphic;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;
		public DepthTextureMode depthTextureMode;

		/// <summary>
		/// The first enabled camera tagged "MainCamera".
		/// </summary>
		public static Camera main
		{
			get { return Host.Cameras().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		public RenderingPath actualRenderingPath
		{
			// UsePlayerSettings always resolves to Forward here, while Unity resolves it from the
			// player settings and the hardware.
			get { return renderingPath == RenderingPath.UsePlayerSettings ? RenderingPath.Forward : renderingPath; }
		}

		/// <summary>
		/// Always the whole screen, whatever the camera's viewport, unlike Unity.
		/// </summary>
		public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

		public void CopyFrom(Camera other)
		{
			depth = other.depth;
			orthographicSize = other.orthographicSize;
			isOrthoGraphic = other.isOrthoGraphic;
			cullingMask = other.cullingMask;
			clearFlags = other.clearFlags;
			renderingPath = other.renderingPath;
			depthTextureMode = other.depthTextureMode;
			transform.position = other.transform.position;
			transform.rotation = other.transform.rotation;
		}

		/// <summary>
		/// Sends OnPreCull, OnPreRender and OnPostRender to the camera's object.
		/// </summary>
		public void Render()
		{
			Host.Render(this);
		}

		public void SetTargetBuffers(RenderBuffer colorBuffer, RenderBuffer depthBuffer) { }

		/// <summary>
		/// As an orthographic camera of orthographicSize.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			// isOrthoGraphic is not read, so perspective cameras also map as orthographic, unlike
			// Unity.
			float unit = orthographicSize / (Screen.height / 2f);
			Quaternion r = transform.rotation;
			return transform.position + r * Vector3.right * ((p.x - Screen.width / 2f) * unit)
				+ r * Vector3.up * ((p.y - Screen.height / 2f) * unit) + r * Vector3.forward * p.z;
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), transform.rotation * Vector3.forward);
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
	}

	public static class Physics
	{
		/// <summary>
		/// The nearest enabled collider on the mask's layers whose box, as for Renderer.bounds, the
		/// ray crosses.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool hit = false;
			foreach (GameObject go in Host.objects.ToArray())
			{
				Collider c = go.GetComponent<Collider>();
				if (c == null || !c.enabled || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				// The box ignores rotation and a SphereCollider's radius, while Unity tests each
				// collider's own shape.
				Vector3 s = go.transform.lossyScale, p = go.transform.position;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { p.x - Math.Abs(s.x) / 2, p.y - Math.Abs(s.y) / 2, p.z - Math.Abs(s.z) / 2 };
				float[] hi = { p.x + Math.Abs(s.x) / 2, p.y + Math.Abs(s.y) / 2, p.z + Math.Abs(s.z) / 2 };
				for (int i = 0; i < 3; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (o[i] < lo[i] || o[i] > hi[i])
							far = float.NegativeInfinity;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				float at = Math.Max(near, 0);
				if (far >= at && at <= best)
				{
					best = at;
					hit = true;
					hitInfo = new RaycastHit { transform = go.transform, collider = c, point = ray.origin + ray.direction * at, distance = at };
				}
			}
			return hit;
		}
	}

	public static class Physics2D
	{
		/// <summary>
		/// There are no 2D colliders: the hit is always empty.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return new RaycastHit2D();
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1f, time;
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		[NonSerialized] internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationClip GetClip(string name)
		{
			AnimationState s;
			return states.TryGetValue(name, out s) ? s.clip : null;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip };
		}

		public AnimationState this[string name] { get { return states[name]; } }

		public bool Play(string name)
		{
			playing = name;
			// Returns true even when no clip has that name, whereas Unity returns false then.
			return true;
		}

		public void Stop()
		{
			playing = null;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying;

		/// <summary>
		/// isPlaying stays true until Stop, while in Unity it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextAsset : Object
	{
		public string text;

		public TextAsset(string text = "")
		{
			this.text = text;
		}
	}

	public static class QualitySettings
	{
		public static int pixelLightCount = 4;
	}

	public static class RenderSettings
	{
		public static bool fog;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public static class Application
	{
		public static bool isPlaying = true;
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void LoadLevel(int index)
		{
			Host.LoadLevel(index);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup, timeScale = 1f;
		public static int frameCount;

		internal static void Reset()
		{
			time = deltaTime = realtimeSinceStartup = 0;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;

		public static void Log(object message, Object context = null) { Console.WriteLine(message); }
		public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
	}

	/// <summary>
	/// Held in memory for the life of the process.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}
	}
}
