// Stand-in for the Unity engine (UnityEngine), not the engine itself: the components that the game's
// scripts call, plain: no renderer, no mixer, no physics but gravity down to the ground at y = 0.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// World position and rotation; children keep the hierarchy but do not move with the parent.
	public class Transform : Component
	{
		Vector3 place;
		Quaternion turn = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		public Transform parent;

		public Vector3 position { get { return place; } set { place = value; } }

		// Normalized when set; a zero quaternion becomes the identity, as Unity does.
		public Quaternion rotation
		{
			get { return turn; }
			set
			{
				float length = (float)Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z + value.w * value.w);
				turn = length > 0 ? new Quaternion(value.x / length, value.y / length, value.z / length, value.w / length) : Quaternion.identity;
			}
		}

		public Vector3 eulerAngles { get { return turn.eulerAngles; } set { rotation = Quaternion.Euler(value.x, value.y, value.z); } }
		public Vector3 forward { get { return turn * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }

		public Vector3 lossyScale
		{
			get
			{
				if (parent == null) return localScale;
				Vector3 scale = parent.lossyScale;
				return new Vector3(scale.x * localScale.x, scale.y * localScale.y, scale.z * localScale.z);
			}
		}

		// About the object's own axes.
		public void Rotate(Vector3 axis, float angle) { rotation = turn * Quaternion.AngleAxis(angle, axis); }
		public void LookAt(Transform target) { forward = target.position - place; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public Rect rect = new Rect(0, 0, 1, 1);
		Matrix4x4? projection;

		// A perspective from the field of view until one is set.
		public Matrix4x4 projectionMatrix
		{
			get { return projection ?? Matrix4x4.Perspective(fieldOfView, 16f / 9, 0.3f, 1000); }
			set { projection = value; }
		}

		// Camera space looks down -z, as in Unity.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Quaternion turn = transform.rotation;
				Vector3[] axes = { turn * new Vector3(1, 0, 0), turn * Vector3.up, -(turn * Vector3.forward) };
				Matrix4x4 matrix = new Matrix4x4();
				for (int row = 0; row < 3; row++)
				{
					matrix[row, 0] = axes[row].x;
					matrix[row, 1] = axes[row].y;
					matrix[row, 2] = axes[row].z;
					matrix[row, 3] = -Vector3.Dot(axes[row], transform.position);
				}
				matrix[3, 3] = 1;
				return matrix;
			}
		}

		// Within half the field of view of the camera's forward direction; a point at the camera has
		// no direction and counts as seen.
		internal bool Sees(Vector3 point)
		{
			Vector3 offset = point - transform.position;
			return offset.magnitude < 1e-3f || Vector3.Dot(offset.normalized, transform.forward) >= Math.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
		}
	}

	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class Material
	{
		public Texture2D mainTexture;
		public void SetTexture(string property, Texture2D texture) { mainTexture = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();

		public bool isVisible
		{
			get { return enabled && gameObject.activeInHierarchy && Application.Live<Camera>().Any(c => c.Running && c.Sees(transform.position)); }
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool playOnAwake = true;
		float loudness = 1;
		float end = -1;

		public float volume { get { return loudness; } set { loudness = Mathf.Clamp(value, 0, 1); } }

		// From Play until the clip's length has passed or Stop; never with no clip.
		public bool isPlaying { get { return clip != null && Application.time < end; } }
		public void Play() { if (clip != null) end = Application.time + clip.length; }
		public void Stop() { end = -1; }

		// Unity's play-on-awake, when the object becomes active.
		internal void Awake() { if (playOnAwake) Play(); }
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationState
	{
		public bool enabled;
		public float weight;
	}

	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		public bool isPlaying;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state)) states[name] = state = new AnimationState();
				return state;
			}
		}

		public void Play() { isPlaying = true; }
	}

	public enum RigidbodyConstraints { FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		internal float fallSpeed;

		// Falls at 9.81 m/s2 and rests on the ground at y = 0 when it comes from above.
		internal static void Fall(Transform transform, ref float fallSpeed, Vector3 move)
		{
			fallSpeed += 9.81f * Time.deltaTime;
			Vector3 position = transform.position + move * Time.deltaTime;
			position.y -= fallSpeed * Time.deltaTime;
			if (position.y <= 0 && transform.position.y >= 0)
			{
				position.y = 0;
				fallSpeed = 0;
			}
			transform.position = position;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class CharacterController : Collider
	{
		float fallSpeed;

		public void SimpleMove(Vector3 speed)
		{
			if (enabled) Rigidbody.Fall(transform, ref fallSpeed, new Vector3(speed.x, 0, speed.z));
		}
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
