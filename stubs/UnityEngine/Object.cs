// Stand-in for the Unity engine (UnityEngine), not the engine itself: objects and components, plain,
// with only the members that the game's scripts and the host call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		// False when null or destroyed, as Unity's objects test.
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		// Acts at the end of the frame.
		public static void Destroy(Object o) { if (o) Application.toDestroy.Add(o); }

		public static void DontDestroyOnLoad(Object o) { (o is Component c ? c.gameObject : (GameObject)o).kept = true; }

		/// <summary>
		/// Searches components only, so GameObject as the type finds nothing here, unlike Unity,
		/// which can return game objects.
		/// </summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Application.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		internal bool kept;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		// Joins the loaded scene.
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Application.objects.Add(this);
		}

		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			bool wasActive = activeSelf;
			activeSelf = value;
			if (value && !wasActive) foreach (AudioSource source in components.OfType<AudioSource>()) source.Awake();
		}

		/// <summary>
		/// Calls no Awake on the new component, unlike Unity, whose AddComponent runs Awake on a
		/// MonoBehaviour at once.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { name = name, gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// The first active object of that name.
		public static GameObject Find(string name) { return Application.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public Animation animation { get { return gameObject.animation; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool Running { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal bool started;

		// Calls the message by name at any access level, as Unity does.
		internal void Send(string message, params object[] args)
		{
			MethodInfo method;
			if (!messages.TryGetValue((GetType(), message), out method))
				messages[(GetType(), message)] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method != null) method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}
}
