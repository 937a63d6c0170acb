// Stand-in for the Unity engine (UnityEngine): the host's part, which the engine does itself and a
// program embedding these scripts must do here: run frames, load levels and start from an empty
// scene. Not engine API.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Host
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static GameObject hovered, pressed;

		/// <summary>
		/// Every object in the scene, children included.
		/// </summary>
		public static GameObject[] SceneObjects()
		{
			return objects.ToArray();
		}

		/// <summary>
		/// Empties the scene and puts time, input, screen and application settings back to their
		/// defaults.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			invokes.Clear();
			hovered = pressed = null;
			Time.Reset();
			Input.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			Application.isPlaying = true;
			// The platform is fixed to LinuxPlayer, unlike Unity where it is the real runtime
			// platform, so CurrentPlatform.Get gives Linux and PlatformType values apply only
			// where Linux is in the mask.
			Application.platform = RuntimePlatform.LinuxPlayer;
			Debug.isDebugBuild = true;
			QualitySettings.pixelLightCount = 4;
			RenderSettings.fog = false;
		}

		/// <summary>
		/// One frame: the destroys asked for since the last frame, Start, the mouse messages, Update, coroutines and invokes that are due, LateUpdate, the cameras in
		/// depth order, OnGUI, then the destroys; then time moves on.
		/// </summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.frameCount++;
			FlushDestroys();
			foreach (MonoBehaviour b in Live())
				if (!b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			Mouse();
			// Unlike Unity, no FixedUpdate is ever called in a frame, so FixedUpdate methods never
			// run under this stub.
			Each("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co) || co.frame == Time.frameCount)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy || !co.routine.MoveNext())
					coroutines.Remove(co);
			}
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.due > Time.time)
					continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed)
					Call(inv.owner, inv.method);
			}
			Each("LateUpdate");
			foreach (Camera cam in Cameras())
				Render(cam);
			Each("OnGUI");
			FlushDestroys();
			Input.EndFrame();
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
		}

		/// <summary>
		/// Destroys every root object not kept by DontDestroyOnLoad, builds the new level's objects,
		/// then sends OnLevelWasLoaded to all of them.
		/// </summary>
		public static void LoadLevel(int level, Action buildLevel = null)
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.keep)
					DestroyNow(go);
			if (buildLevel != null)
				buildLevel();
			Deliver(objects.Where(o => o.activeInHierarchy).ToArray(), "OnLevelWasLoaded", level, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// As the engine does: OnMouseEnter / OnMouseExit when the collider under mousePosition
		/// changes, OnMouseDown on a press over it, OnMouseUp on the release to the one pressed.
		/// </summary>
		static void Mouse()
		{
			// Unity also sends OnMouseOver each frame the cursor stays on a collider, OnMouseDrag
			// while the button is held and OnMouseUpAsButton; this stub sends only enter, exit,
			// down and up.
			Camera cam = Camera.main;
			RaycastHit hit;
			GameObject over = cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity, cam.cullingMask)
				? hit.transform.gameObject : null;
			if (over != hovered)
			{
				Send(hovered, "OnMouseExit");
				Send(hovered = over, "OnMouseEnter");
			}
			if (Input.GetMouseButtonDown(0) && over != null)
				Send(pressed = over, "OnMouseDown");
			if (Input.GetMouseButtonUp(0) && pressed != null)
			{
				Send(pressed, "OnMouseUp");
				pressed = null;
			}
		}

		static void Send(GameObject target, string method)
		{
			if (target != null)
				Deliver(new[] { target }, method, null, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Render(Camera cam)
		{
			// Unity also calls OnRenderImage on the camera's scripts; this stub sends only these
			// three messages and draws nothing.
			Deliver(new[] { cam.gameObject }, "OnPreCull", null, SendMessageOptions.DontRequireReceiver);
			Deliver(new[] { cam.gameObject }, "OnPreRender", null, SendMessageOptions.DontRequireReceiver);
			Deliver(new[] { cam.gameObject }, "OnPostRender", null, SendMessageOptions.DontRequireReceiver);
		}

		internal static IEnumerable<Camera> Cameras()
		{
			return Live<Camera>().OrderBy(c => c.depth).ToArray();
		}

		static List<T> Live<T>() where T : Behaviour
		{
			return objects.ToArray().SelectMany(o => o.components.OfType<T>()).Where(b => b.live).ToList();
		}

		static List<MonoBehaviour> Live()
		{
			return Live<MonoBehaviour>();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Live())
				if (b.live && b.started && !b.destroyed)
					Call(b, method);
		}

		internal static void Refresh(GameObject root)
		{
			foreach (Behaviour b in root.GetComponents<Behaviour>())
				b.Refresh();
			foreach (Transform child in root.transform.children.ToArray())
				Refresh(child.gameObject);
		}

		internal static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
				{
					if (o.destroyed)
						continue;
					if (o is GameObject)
						DestroyNow((GameObject)o);
					else if (o is Component)
						DestroyComponent((Component)o);
					else
						o.destroyed = true;
				}
			}
		}

		static void DestroyNow(GameObject go)
		{
			Transform[] all = go.transform.GetComponentsInChildren<Transform>(true);
			Behaviour[] behaviours = all.SelectMany(t => t.gameObject.components.OfType<Behaviour>()).ToArray();
			foreach (Behaviour b in behaviours)
				if (b.live)
				{
					b.live = false;
					Call(b, "OnDisable");
				}
			foreach (Behaviour b in behaviours)
				if (b.awoken)
					Call(b, "OnDestroy");
			go.transform.SetParentLocal(null);
			foreach (Transform t in all)
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components)
					c.destroyed = true;
				objects.Remove(t.gameObject);
			}
		}

		static void DestroyComponent(Component c)
		{
			var b = c as Behaviour;
			if (b != null && b.live)
			{
				b.live = false;
				Call(b, "OnDisable");
			}
			if (b != null && b.awoken)
				Call(b, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		internal static bool Call(Component target, string method, object value = null, bool withValue = false)
		{
			MethodInfo found = null;
			foreach (MethodInfo m in Methods(target.GetType(), method))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0 || (withValue && (value == null || ps[0].ParameterType.IsInstanceOfType(value))))
				{
					found = m;
					if (ps.Length == (withValue ? 1 : 0))
						break;
				}
			}
			if (found == null)
				return false;
			try
			{
				found.Invoke(target, found.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract));
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}

		internal static void Deliver(IEnumerable<GameObject> targets, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject go in targets.ToArray())
				foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
					received |= Call(b, method, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}
	}
}
