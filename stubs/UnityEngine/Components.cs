// Stand-in for the Unity engine's built-in components and assets: renderers, materials, textures,
// colliders, rigidbodies, animations, audio sources, text meshes and the camera. Nothing is drawn
// or played: each keeps the state that the game's scripts set and read.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width = 64;
		public int height = 64;
	}

	public enum TextureFormat { RGB24 }

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }

		// Reads the size from a PNG header; other bytes give the engine's 8x8 image.
		public bool LoadImage(byte[] data)
		{
			// Only a PNG header is recognised here, so JPG data also gives 8x8 and false, while
			// Unity decodes JPG images too.
			bool png = data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			width = png ? ReadInt(data, 16) : 8;
			height = png ? ReadInt(data, 20) : 8;
			return png;
		}
		static int ReadInt(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }
	}

	public class TextAsset : Object
	{
		public string text = string.Empty;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material ownMaterial;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.localScale;
				return new Bounds(transform.position + center, new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z));
			}
		}
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
	}

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
	public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }

	public class Rigidbody : Component
	{
		public bool freezeRotation;
		public RigidbodyConstraints constraints;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public CollisionDetectionMode collisionDetectionMode;
		public RigidbodyInterpolation interpolation;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1;
		public AnimationClip clip = new AnimationClip();
		public float length { get { return clip.length; } }
	}

	// A clip plays for its length in game time; no pose is computed.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;
		float playStart;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if(!states.TryGetValue(name, out state)) states[name] = state = new AnimationState { name = name };
				return state;
			}
		}
		public bool Play() { return Play("Default"); }
		/// <summary>
		/// Any name gets a state here, so Play never fails; Unity's Play returns false when no clip
		/// has that name.
		/// </summary>
		public bool Play(string name)
		{
			playing = this[name];
			playStart = Time.time - playing.time;
			return true;
		}
		public bool isPlaying { get { return playing != null && Time.time - playStart < playing.length; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		/// <summary>
		/// Stays true until Stop here; in Unity, isPlaying is read-only and turns false when a
		/// non-looping clip ends.
		/// </summary>
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	// An orthographic view in layout units: 768 units across the screen's width, the screen's
	// centre at the camera's position.
	public class Camera : Behaviour
	{
		public bool orthographic = true;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				if(go) return go.GetComponent<Camera>();
				// With no camera tagged MainCamera one is made here, while Unity returns null.
				go = new GameObject("Main Camera");
				go.tag = "MainCamera";
				go.transform.position = new Vector3(0, 0, -10);
				return go.AddComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float scale = 768f / Screen.width;
			Vector3 eye = transform.position;
			return new Vector3(eye.x + (screen.x - Screen.width / 2f) * scale, eye.y + (screen.y - Screen.height / 2f) * scale, eye.z + screen.z);
		}
		public Ray ScreenPointToRay(Vector3 screen)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0)), Vector3.forward);
		}
	}
}
