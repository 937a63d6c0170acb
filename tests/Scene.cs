/*
 * Base class for the test classes. Its constructor resets the host, turns debug output off and
 * sends console output to a log each test can search, and Dispose restores the console. Helpers
 * build objects, step frames, add a main camera, register sounds, count scene objects by name and
 * press buttons.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene; objects are built inactive, set up as the editor would,
/// then activated.
/// </summary>
public abstract class Scene : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected Scene()
	{
		Host.Reset();
		IXRORA.Utilities.DebugUtils.showDebug = false;
		// Redirected for each test, so a test's log holds only its own output. Test
		// parallelization is off for the assembly because the host and console state are shared.
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected static GameObject Make(string name, params Type[] types)
	{
		var go = new GameObject(name);
		// Deactivating before components are added delays their Awake until the caller has set
		// fields and activated the object.
		go.SetActive(false);
		foreach (Type t in types)
			go.AddComponent(t);
		return go;
	}

	protected static T Add<T>(string name = "go") where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}

	protected static void Frames(int count, float dt = 0.1f)
	{
		for (int i = 0; i < count; i++)
			Host.Step(dt);
	}

	protected static Camera MainCamera(Vector3 at)
	{
		var cam = new GameObject("Camera", typeof(Camera)).camera;
		cam.tag = "MainCamera";
		cam.transform.position = at;
		return cam;
	}

	/// <summary>
	/// An AudioController holding one item for each name.
	/// </summary>
	protected static void Sounds(params string[] names)
	{
		if (!AudioController.DoesInstanceExist())
			new GameObject("Audio", typeof(AudioController));
		foreach (string n in names)
		{
			var item = new AudioItem { Name = n, subItems = new[] { new AudioSubItem { Clip = new AudioClip { name = n, length = 2f } } } };
			AudioController.AddToCategory(AudioController.GetCategory("sfx"), item);
		}
	}

	protected static int Played(string sound)
	{
		// A played sound shows up as an object named "AudioObject " plus the sound name.
		return Host.SceneObjects().Count(o => o.name == "AudioObject " + sound);
	}

	protected static int Count(string name)
	{
		return Host.SceneObjects().Count(o => o.name == name);
	}

	protected static void Press(string button)
	{
		// The button is held for one 0.1 s frame, then released.
		Input.SetButton(button, true);
		Host.Step(0.1f);
		Input.SetButton(button, false);
	}
}
