// Stand-in for the Unity engine's player loop and scene loading, and the handle by which a host
// program runs it: it loads scenes, runs frames (Start, Update, coroutines, LateUpdate), delivers
// taps, keys and drags, and prints scene loads, opened popups, opened addresses and log lines.
// Engine scenes and art are not held: a scene is the object named after it carrying the script of
// that name, and what its scripts look up is made blank.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly Dictionary<string, int> levels = new Dictionary<string, int>();
		static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static string pendingLevel;
		internal static bool quit;
		static GameObject pressed;

		// Every printed line, in order; Printed also hands each one on as it happens.
		public static readonly List<string> Lines = new List<string>();
		public static event Action<string> Printed;
		// Hands on each scene's object once its script has woken, before the scene's first frame.
		public static event Action<GameObject> SceneLoaded;
		public static bool HasQuit { get { return quit; } }

		internal static void Print(string line)
		{
			Lines.Add(line);
			if(Printed != null) Printed(line);
		}

		// Starts a fresh run: no objects, clock at zero, preferences read from the given file (kept
		// in memory when null).
		public static void Reset(string prefsFile)
		{
			foreach(GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear();
			destroyQueue.Clear();
			levels.Clear();
			Resources.prefabs.Clear();
			Lines.Clear();
			pendingLevel = null;
			pressed = null;
			quit = false;
			Time.timeScale = 1;
			Time.time = Time.realtimeSinceStartup = Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.keysDown.Clear();
			Input.mouseHeld = Input.mouseDown = Input.mouseUp = false;
			Input.mousePosition = Input.acceleration = Vector3.zero;
			Screen.width = 768;
			Screen.height = 1364;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.loadedLevelName = string.Empty;
			PlayerPrefs.Open(prefsFile);
		}

		public static void Launch(string scene)
		{
			Application.LoadLevel(scene);
			EndOfFrame();
		}

		public static void Run(float seconds) { Run(seconds, 0.02f); }
		public static void Run(float seconds, float step)
		{
			for(float t = 0; t < seconds - 0.0001f && !quit; t += step) Frame(step);
		}

		public static void Frame(float dt)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = Scripts();
			foreach(MonoBehaviour s in live)
				if(!s.started && Runs(s)) { s.started = true; Call(s, "Start"); }
			foreach(MonoBehaviour s in live) if(s.started && Runs(s)) Call(s, "Update");
			foreach(MonoBehaviour s in Scripts()) foreach(Coroutine c in s.coroutines.ToArray()) Resume(s, c);
			foreach(MonoBehaviour s in live) if(s.started && Runs(s)) Call(s, "LateUpdate");
			Input.keysDown.Clear();
			Input.mouseDown = Input.mouseUp = false;
			EndOfFrame();
		}

		static bool Runs(MonoBehaviour s) { return !s.destroyed && s.enabled && s.gameObject.activeInHierarchy; }

		static void EndOfFrame()
		{
			Object[] queued = destroyQueue.ToArray();
			destroyQueue.Clear();
			foreach(Object o in queued) DestroyNow(o);
			if(pendingLevel == null) return;
			string level = pendingLevel;
			pendingLevel = null;
			foreach(GameObject go in roots.ToArray()) if(!go.kept) DestroyNow(go);
			int index;
			if(!levels.TryGetValue(level, out index)) levels[level] = index = levels.Count;
			Application.loadedLevelName = level;
			Print("scene: " + level);
			GameObject scene = new GameObject(level);
			scene.tag = "Scene";
			Type type = FindScript(level);
			if(type != null) scene.AddComponent(type);
			if(SceneLoaded != null) SceneLoaded(scene);
			foreach(MonoBehaviour s in Scripts()) Call(s, "OnLevelWasLoaded", index);
		}

		// The scene's objects, depth first, inactive ones included.
		internal static List<GameObject> SceneObjects()
		{
			List<GameObject> all = new List<GameObject>();
			foreach(GameObject root in roots.ToArray()) Walk(root, all);
			return all;
		}
		static void Walk(GameObject go, List<GameObject> all)
		{
			if(go.destroyed) return;
			all.Add(go);
			foreach(Transform child in go.transform) Walk(child.gameObject, all);
		}
		static List<MonoBehaviour> Scripts()
		{
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach(GameObject go in SceneObjects())
				if(go.activeInHierarchy) foreach(Component c in go.components.ToArray()) if(c is MonoBehaviour && !c.destroyed) found.Add((MonoBehaviour)c);
			return found;
		}
		public static string PathOf(GameObject go)
		{
			Transform parent = go.transform.parent;
			return parent == null ? go.name : PathOf(parent.gameObject) + "/" + go.name;
		}

		internal static Type FindScript(string name)
		{
			Type type;
			if(scripts.TryGetValue(name, out type)) return type;
			type = Type.GetType(name + ", Game");
			if(type == null || !typeof(MonoBehaviour).IsAssignableFrom(type)) type = null;
			return scripts[name] = type;
		}

		// Calls a script's method by name, with the value where the method takes one; a method that
		// returns an IEnumerator runs as a coroutine. An exception is logged and the frame goes on.
		internal static bool Call(MonoBehaviour script, string name, object value = null)
		{
			Type type = script.GetType();
			MethodInfo[] found;
			(Type, string) key = (type, name);
			if(!methods.TryGetValue(key, out found))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for(Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
					foreach(MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if(m.Name == name && m.GetParameters().Length <= 1) list.Add(m);
				methods[key] = found = list.ToArray();
			}
			if(found.Length == 0) return false;
			MethodInfo method = Array.Find(found, m => m.GetParameters().Length == (value == null ? 0 : 1)) ?? found[0];
			ParameterInfo[] parameters = method.GetParameters();
			object[] args = new object[parameters.Length];
			try
			{
				if(parameters.Length == 1)
				{
					Type p = parameters[0].ParameterType;
					// A word for an object names it, as GameObject.Find finds it.
					if(p == typeof(GameObject) && value is string) value = GameObject.Find((string)value);
					args[0] = value == null || p.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p, CultureInfo.InvariantCulture);
					if(args[0] == null && p.IsValueType) args[0] = Activator.CreateInstance(p);
				}
				IEnumerator routine = method.Invoke(script, args) as IEnumerator;
				if(routine != null) script.StartCoroutine(routine);
			}
			catch(TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch(Exception e) when(e is FormatException || e is InvalidCastException) { Debug.LogException(e); }
			return true;
		}

		internal static void Step(MonoBehaviour owner, Coroutine c)
		{
			c.frame = Time.frameCount;
			try
			{
				if(!c.routine.MoveNext()) { c.done = true; owner.coroutines.Remove(c); return; }
			}
			catch(Exception e)
			{
				Debug.LogException(e);
				c.done = true;
				owner.coroutines.Remove(c);
				return;
			}
			c.waitingFor = c.routine.Current;
			if(c.waitingFor is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waitingFor).seconds;
		}
		static void Resume(MonoBehaviour owner, Coroutine c)
		{
			if(c.done || owner.destroyed || c.frame == Time.frameCount) return;
			if(c.waitingFor is WaitForSeconds && Time.time < c.resumeAt) return;
			if(c.waitingFor is WWW && !((WWW)c.waitingFor).isDone) return;
			if(c.waitingFor is Coroutine && !((Coroutine)c.waitingFor).done) return;
			Step(owner, c);
		}

		internal static void Destroy(Object obj)
		{
			if(!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}
		static void DestroyNow(Object obj)
		{
			if(ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if(component != null && !(component is Transform))
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				if(component is MonoBehaviour) ((MonoBehaviour)component).StopAllCoroutines();
				return;
			}
			if(component != null) go = component.gameObject;
			if(go == null) { obj.destroyed = true; return; }
			foreach(Transform child in go.transform) DestroyNow(child.gameObject);
			if(go.transform.parent != null) go.transform.parent.Children.Remove(go.transform);
			roots.Remove(go);
			foreach(Component c in go.components)
			{
				c.destroyed = true;
				if(c is MonoBehaviour) ((MonoBehaviour)c).StopAllCoroutines();
			}
			go.destroyed = true;
		}

		// Copies an object with its children and components; references inside the copied tree point
		// at the copies. Scripts of a copy that is in the scene wake at once.
		internal static Object Instantiate(Object original)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			if(source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> made = new List<Component>();
			GameObject copy = Clone(source, null, map, made);
			foreach(Component c in made) CopyFields(c, (Component)map[c], map);
			if(!copy.prefab) foreach(Component c in made) if(map[c] is MonoBehaviour) Call((MonoBehaviour)map[c], "Awake");
			if(copy.tag == "Popup") Print("popup: " + source.name);
			return component != null ? (Object)map[component] : copy;
		}
		static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> made)
		{
			GameObject copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name);
			copy.tag = source.tag;
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if(parent != null) copy.transform.parent = parent;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach(Component c in source.components)
			{
				if(c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType());
				n.gameObject = copy;
				copy.components.Add(n);
				map[c] = n;
				made.Add(c);
			}
			foreach(Transform child in source.transform) Clone(child.gameObject, copy.transform, map, made);
			return copy;
		}
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach(FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if(f.IsInitOnly || f.IsNotSerialized || f.DeclaringType == typeof(Component)) continue;
				object value = f.GetValue(from);
				Object o = value as Object;
				if(!ReferenceEquals(o, null) && map.ContainsKey(o)) value = map[o];
				f.SetValue(to, value);
			}
		}

		internal static void MarkPrefab(GameObject go)
		{
			go.prefab = true;
			roots.Remove(go);
			foreach(Transform child in go.transform) MarkPrefab(child.gameObject);
		}

		// A blank prefab named after the last part of its path, carrying the script of that name where
		// the game has one. Prefabs from Popups/ are tagged "Popup"; a character from Player/ carries
		// Player and the parts it walks.
		internal static GameObject MakePrefab(string path, string name)
		{
			GameObject prefab = new GameObject(name);
			MarkPrefab(prefab);
			if(path.StartsWith("Popups/")) prefab.tag = "Popup";
			Type type = FindScript(name);
			if(type == null && path.StartsWith("Player/"))
			{
				Part(prefab, "Sprite", typeof(Animation), typeof(Renderer));
				Part(prefab, "Collider", typeof(CapsuleCollider));
				Part(prefab, "Trigger", typeof(CapsuleCollider));
				Part(prefab, "Shadow", typeof(Renderer));
				type = FindScript("Player");
			}
			if(type != null) prefab.AddComponent(type);
			return prefab;
		}
		static void Part(GameObject parent, string name, params Type[] components)
		{
			GameObject part = new GameObject(name);
			part.transform.parent = parent.transform;
			foreach(Type t in components) part.AddComponent(t);
		}

		// Public fields of engine types that a scene would fill and that are left empty get blanks,
		// made under the script's object; an empty object list gets two.
		internal static void FillBlanks(MonoBehaviour script)
		{
			foreach(FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if(f.DeclaringType.Assembly == typeof(Engine).Assembly || f.IsNotSerialized) continue;
				Type t = f.FieldType;
				if(t.Assembly != typeof(Engine).Assembly) { if(t != typeof(GameObject[])) continue; }
				object value = f.GetValue(script);
				if(t == typeof(GameObject[]))
				{
					if(((GameObject[])value).Length == 0) f.SetValue(script, new[] { Blank(script, f.Name + "1"), Blank(script, f.Name + "2") });
				}
				else if(value == null && t == typeof(GameObject)) f.SetValue(script, Blank(script, f.Name));
				else if(value == null && typeof(Component).IsAssignableFrom(t)) f.SetValue(script, Blank(script, f.Name).GetComponent(t));
			}
		}
		static GameObject Blank(MonoBehaviour script, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = script.transform;
			go.transform.localPosition = Vector3.zero;
			return go;
		}

		// A tap goes to the open popup, else the scene, unless the word names a button there (by its
		// name or its upArgument) whose collider is turned off: a touch on that reaches nothing.
		public static void Tap(string message, string value)
		{
			GameObject target = GameObject.FindWithTag("Popup") ?? GameObject.FindWithTag("Scene");
			if(!target) return;
			if(!string.IsNullOrEmpty(value))
				foreach(Collider c in target.GetComponentsInChildren<Collider>())
				{
					Component button = c.gameObject.components.Find(b => b.GetType().Name == "UIButton");
					if(!c.enabled && button != null && (c.name == value || value.Equals(button.GetType().GetField("upArgument").GetValue(button)))) return;
				}
			Send(target, message, value);
		}
		public static void Send(GameObject target, string message, string value)
		{
			if(target) target.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}
		public static void Key(KeyCode key) { Input.keysDown.Add(key); }
		public static void Press(float x, float y, GameObject target)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.mouseHeld = Input.mouseDown = true;
			pressed = target;
			Send(target, "OnMouseDown", null);
		}
		// Moves the held pointer to a screen point over several frames.
		public static void Drag(float x, float y, int frames)
		{
			Vector3 from = Input.mousePosition;
			for(int i = 1; i <= frames; i++)
			{
				Input.mousePosition = from + (new Vector3(x, y, 0) - from) * ((float)i / frames);
				Frame(0.02f);
			}
		}
		public static void Release()
		{
			Input.mouseHeld = false;
			Input.mouseUp = true;
			Send(pressed, "OnMouseUp", null);
			pressed = null;
		}

		public static List<string> Texts()
		{
			List<string> texts = new List<string>();
			foreach(GameObject go in SceneObjects())
				foreach(Component c in go.components)
					if(c is TextMesh && go.activeInHierarchy && ((TextMesh)c).text.Length > 0) texts.Add(PathOf(go) + ": " + ((TextMesh)c).text.Replace("\n", " | "));
			return texts;
		}
		public static List<string> Prefs()
		{
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> e in PlayerPrefs.values) lines.Add(PlayerPrefs.Line(e));
			return lines;
		}
	}
}
