// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform, Behaviour
// and MonoBehaviour. Not the engine: a plain tree of named objects with the lookups, messages and
// coroutines that the game's scripts use. What a script looks up and the scene would have held is
// made blank on the first lookup.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objectName = string.Empty;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if(IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			// Marks the root of the object's hierarchy here; Unity applies DontDestroyOnLoad only
			// to root objects and warns otherwise.
			if(go) go.transform.root.gameObject.kept = true;
		}
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal bool kept;
		internal bool prefab;
		internal bool madeByLookup;
		internal readonly List<Component> components = new List<Component>();
		readonly Transform ownTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			ownTransform = new Transform();
			ownTransform.gameObject = this;
			components.Add(ownTransform);
			Engine.roots.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }
		public void SetActiveRecursively(bool value)
		{
			active = value;
			foreach(Transform child in transform) child.gameObject.SetActiveRecursively(value);
		}

		public Component GetComponent(Type type)
		{
			foreach(Component c in components) if(type.IsInstanceOfType(c) && !c.destroyed) return c;
			// A missing component is added here rather than returning null, as Unity's
			// GetComponent does.
			return AddComponent(type);
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if(type == typeof(Collider)) type = typeof(BoxCollider);
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour script = c as MonoBehaviour;
			if(script != null)
			{
				Engine.FillBlanks(script);
				if(!prefab) Engine.Call(script, "Awake");
			}
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type)
		{
			List<Component> found = new List<Component>();
			Collect(type, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return Array.ConvertAll(GetComponentsInChildren(typeof(T)), c => (T)c);
		}
		void Collect(Type type, List<Component> found)
		{
			if(!active) return;
			foreach(Component c in components) if(type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
			foreach(Transform child in transform) child.gameObject.Collect(type, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach(Component c in components.ToArray())
			{
				MonoBehaviour script = c as MonoBehaviour;
				if(script != null && !script.destroyed) received |= Engine.Call(script, methodName, value);
			}
			if(!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
			foreach(Transform child in transform) if(child.gameObject.active) child.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// Finds an active object in the scene by name or by a "parent/child" path; what is not there
		// is made blank, as the scene would have held it.
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.SceneObjects())
				if(go.activeInHierarchy && (go.name == name || (name.Contains("/") && ("/" + Engine.PathOf(go)).EndsWith("/" + name)))) return go;
			int slash = name.IndexOf('/');
			if(slash > 0) return Find(name.Substring(0, slash)).transform.Find(name.Substring(slash + 1)).gameObject;
			// Unity's GameObject.Find returns null at this point instead.
			GameObject made = new GameObject(name);
			made.madeByLookup = true;
			return made;
		}
		public static GameObject FindWithTag(string tag)
		{
			foreach(GameObject go in Engine.SceneObjects()) if(go.activeInHierarchy && go.tag == tag) return go;
			// An undefined tag also gives null here; Unity throws for a tag not defined in its tag
			// list.
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Collider collider { get { return gameObject.collider; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { gameObject.BroadcastMessage(methodName, options); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Vector3 position
		{
			// Adds the parent's position only, ignoring its rotation and scale, which Unity
			// applies.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 eulerAngles
		{
			// Angles are added per axis here; Unity composes rotations as quaternions.
			get { return parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}

		// Setting the parent keeps the world position, as in the engine.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if(parentTransform != null) parentTransform.children.Remove(this);
				else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if(value != null)
				{
					value.children.Add(this);
					if(value.gameObject.prefab) Engine.MarkPrefab(gameObject);
				}
				else if(!gameObject.prefab) Engine.roots.Add(gameObject);
				position = world;
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// Iterates a snapshot of the children here; Unity's enumerator reads the live child list
		/// by index.
		/// </summary>
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		internal List<Transform> Children { get { return children; } }

		// Finds a child by name or "child/grandchild" path; a child the scene would have held is
		// made blank, or taken over from a blank that a scene-wide lookup made first.
		public Transform Find(string name)
		{
			Transform current = this;
			foreach(string part in name.Split('/'))
			{
				Transform next = current.children.Find(c => c.name == part && !c.destroyed);
				if(next == null)
				{
					GameObject made = Engine.roots.Find(g => g.madeByLookup && g.name == part && !g.destroyed);
					// Unity's Transform.Find returns null for a missing child instead.
					if(made == null) made = new GameObject(part);
					made.madeByLookup = false;
					next = made.transform;
					Vector3 local = next.localPosition;
					next.parent = current;
					next.localPosition = local;
				}
				current = next;
			}
			return current;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal object waitingFor;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { routine = routine };
			coroutines.Add(coroutine);
			Engine.Step(this, coroutine);
			return coroutine;
		}
		public void StopAllCoroutines()
		{
			foreach(Coroutine c in coroutines) c.done = true;
			coroutines.Clear();
		}
	}
}
