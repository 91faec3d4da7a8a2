// Stand-in for the Unity engine (UnityEngine), not the engine itself: the frame loop, scene loading
// through builders that the host registers, and the input, screen, time and saved settings that the
// game's scripts call. The host sets what Input reports and calls Frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName = "";
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static float time;
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static string pending;

		// Loads at the end of the frame.
		public static void LoadLevel(string name) { pending = name; }

		internal static List<T> Live<T>() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList(); }

		// One frame: Start, gravity, Update, OnPreCull, triggers, destroys, then a pending load.
		public static void Frame()
		{
			List<MonoBehaviour> behaviours = Live<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours.Where(b => b.Running && !b.started).ToList())
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (Rigidbody body in Live<Rigidbody>().Where(body => body.useGravity)) Rigidbody.Fall(body.transform, ref body.fallSpeed, Vector3.zero);
			foreach (MonoBehaviour b in behaviours) if (b.Running && b.started) b.Send("Update");
			foreach (MonoBehaviour b in behaviours) if (b.Running && b.camera) b.Send("OnPreCull");
			Triggers();
			foreach (Object o in toDestroy.ToList()) Remove(o);
			toDestroy.Clear();
			time += Time.deltaTime;
			if (pending != null) Load();
		}

		// Two active objects with enabled colliders within 2 units: each one's behaviours get
		// OnTriggerEnter once, and again only after they parted.
		static void Triggers()
		{
			List<Collider> colliders = Live<Collider>().Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (Vector3.Distance(a.transform.position, b.transform.position) > 2) continue;
					now.Add((a, b));
					if (touching.Contains((a, b))) continue;
					foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send("OnTriggerEnter", b);
					foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) m.Send("OnTriggerEnter", a);
				}
			touching = now;
		}

		// A destroyed object takes its children with it.
		static void Remove(Object o)
		{
			o.destroyed = true;
			if (o is Component component)
			{
				component.gameObject.components.Remove(component);
				return;
			}
			GameObject g = (GameObject)o;
			objects.Remove(g);
			foreach (Component c in g.components) c.destroyed = true;
			foreach (GameObject child in objects.Where(child => child.transform.parent == g.transform).ToList()) Remove(child);
		}

		// Every object not kept goes, the scene's builder runs, and its audio plays on awake.
		static void Load()
		{
			foreach (GameObject g in objects.Where(g => !g.kept).ToList()) Remove(g);
			int kept = objects.Count;
			loadedLevelName = pending;
			pending = null;
			scenes[loadedLevelName]();
			foreach (AudioSource source in objects.Skip(kept).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<AudioSource>())) source.Awake();
		}
	}

	public static class Time
	{
		// 60 frames a second.
		public static float deltaTime { get { return 1f / 60; } }
	}

	public static class Screen
	{
		public static int width = 1366, height = 768;
		public static bool fullScreen = true;

		// Records the mode.
		public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate = 0)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	// Saved to a file in the working folder and read back at the next start.
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, int> values = File.Exists(FileName)
			? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) { int value; values.TryGetValue(key, out value); return value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void Save() { File.WriteAllLines(FileName, values.Select(p => p.Key + "=" + p.Value)); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum KeyCode { Return, Space, LeftArrow, RightArrow, F }

	// Reports what the host sets: keys down for one frame, axes held.
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static bool anyKeyDown { get { return keysDown.Count > 0; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static float GetAxis(string name) { float value; axes.TryGetValue(name, out value); return value; }
	}
}
