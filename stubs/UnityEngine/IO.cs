// Stand-in for the Unity engine (UnityEngine): input as the host sets it, downloads (files and
// this machine's loopback only) and Resources read from JSON files beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// The host sets what a device would give; presses and releases come from the change between
	/// frames.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		static readonly HashSet<string> held = new HashSet<string>(), wasHeld = new HashSet<string>();

		public static void SetMouseButton(int button, bool down)
		{
			SetButton("mouse" + button, down);
		}

		public static void SetButton(string buttonName, bool down)
		{
			if (down)
				held.Add(buttonName);
			else
				held.Remove(buttonName);
		}

		public static bool GetButtonDown(string buttonName)
		{
			return held.Contains(buttonName) && !wasHeld.Contains(buttonName);
		}

		static bool GetButtonUp(string buttonName)
		{
			return !held.Contains(buttonName) && wasHeld.Contains(buttonName);
		}

		public static bool GetMouseButtonDown(int button) { return GetButtonDown("mouse" + button); }
		public static bool GetMouseButtonUp(int button) { return GetButtonUp("mouse" + button); }

		public static bool GetKeyUp(KeyCode key)
		{
			return GetButtonUp("mouse" + (key - KeyCode.Mouse0));
		}

		internal static void EndFrame()
		{
			wasHeld.Clear();
			wasHeld.UnionWith(held);
		}

		internal static void Reset()
		{
			held.Clear();
			wasHeld.Clear();
			mousePosition = Vector3.zero;
			touches = new Touch[0];
		}
	}

	/// <summary>
	/// Reads a file:// address from disk, or an http:// address on this machine's loopback; an
	/// error leaves text empty.
	/// </summary>
	public class WWW
	{
		readonly Task<string> download;

		public WWW(string url)
		{
			download = Fetch(url);
		}

		public bool isDone { get { return download.IsCompleted; } }

		public string text { get { return download.IsCompletedSuccessfully ? download.Result : ""; } }

		static async Task<string> Fetch(string url)
		{
			var uri = new Uri(url);
			if (uri.IsFile)
				return File.ReadAllText(uri.LocalPath);
			if (!uri.IsLoopback)
				throw new InvalidOperationException("Only this machine's loopback is reached: " + url);
			using (var client = new HttpClient())
				return await client.GetStringAsync(uri);
		}
	}

	/// <summary>
	/// A ScriptableObject is read from Resources/&lt;path&gt;.json beside the program, an AudioClip
	/// from Resources/&lt;path&gt;.wav; anything else is not found.
	/// </summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		/// <summary>
		/// An AudioClip named by the path, its length from the WAV file's header, or null.
		/// </summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".wav");
			if (!File.Exists(file))
				return null;
			using (var r = new BinaryReader(File.OpenRead(file)))
			{
				r.BaseStream.Position = 12;
				int byteRate = 0;
				while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
				{
					string id = new string(r.ReadChars(4));
					int size = r.ReadInt32();
					long next = r.BaseStream.Position + size + (size & 1);
					if (id == "fmt ")
					{
						r.ReadBytes(8);
						byteRate = r.ReadInt32();
					}
					else if (id == "data")
						return new AudioClip { name = Path.GetFileName(path), length = (float)size / byteRate };
					r.BaseStream.Position = next;
				}
			}
			return null;
		}

		static Object Load(string path, Type type)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!typeof(ScriptableObject).IsAssignableFrom(type) || !File.Exists(file))
				return null;
			var asset = (ScriptableObject)Activator.CreateInstance(type, true);
			Serializer.FillDefaults(asset);
			using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
				Fill(asset, json.RootElement);
			return asset;
		}

		static void Fill(object target, JsonElement json)
		{
			foreach (JsonProperty p in json.EnumerateObject())
			{
				FieldInfo f = target.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (f == null)
					continue;
				if (p.Value.ValueKind == JsonValueKind.Object)
				{
					object value = f.GetValue(target) ?? Activator.CreateInstance(f.FieldType, true);
					Fill(value, p.Value);
					f.SetValue(target, value);
				}
				else
					f.SetValue(target, p.Value.Deserialize(f.FieldType));
			}
		}
	}
}
