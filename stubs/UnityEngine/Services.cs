// Stand-in for the Unity engine's services: Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug and WWW. Their state is plain and set by the program that runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseHeld, mouseDown, mouseUp;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		/// <summary>
		/// Always 0 in this stub, unlike Unity, which reports the number of touches on the screen.
		/// </summary>
		public static int touchCount { get { return 0; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only button 0 can read as pressed in this stub, while Unity also reports buttons 1 and
		/// 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
	}

	public static class Screen
	{
		public static int width = 768;
		public static int height = 1364;
	}

	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		public static void Quit() { Engine.quit = true; Engine.Print("quit"); }
		public static void OpenURL(string url) { Engine.Print("open: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
		public static void LogException(Exception e) { Engine.Print("exception: " + e); }
	}

	// Keeps the preferences in a plain "key<TAB>type<TAB>value" file when one is set, so a later
	// launch sees them and a tester can edit them.
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		internal static string file;

		internal static void Open(string path)
		{
			values.Clear();
			file = path;
			if(path == null || !File.Exists(path)) return;
			foreach(string line in File.ReadAllLines(path))
			{
				string[] f = line.Split('\t');
				if(f.Length < 3) continue;
				string value = string.Join("\t", f, 2, f.Length - 2);
				if(f[1] == "int") values[f[0]] = int.Parse(value, CultureInfo.InvariantCulture);
				else if(f[1] == "float") values[f[0]] = float.Parse(value, CultureInfo.InvariantCulture);
				else values[f[0]] = value;
			}
		}

		static void Set(string key, object value) { values[key] = value; Save(); }
		static T Get<T>(string key, T defaultValue)
		{
			object value;
			return values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
		}
		internal static string Line(KeyValuePair<string, object> e)
		{
			string type = e.Value is int ? "int" : e.Value is float ? "float" : "string";
			return e.Key + "\t" + type + "\t" + Convert.ToString(e.Value, CultureInfo.InvariantCulture);
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void Save()
		{
			if(file == null) return;
			List<string> lines = new List<string>();
			foreach(KeyValuePair<string, object> e in values) lines.Add(Line(e));
			File.WriteAllLines(file, lines);
		}
	}

	// Assets: text from the Resources folder that ships with the game; blank textures; blank prefabs
	// (see Engine.MakePrefab).
	public static class Resources
	{
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if(type == typeof(TextAsset))
			{
				foreach(string ext in new[] { ".xml", ".txt", ".htm", ".html" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if(File.Exists(file)) return new TextAsset { name = name, text = File.ReadAllText(file) };
				}
				return null;
			}
			// Any texture path gives a new blank texture in this stub, unlike Unity, which returns
			// null when no asset lies at the path.
			if(typeof(Texture).IsAssignableFrom(type)) return new Texture2D(64, 64) { name = name };
			if(type == typeof(GameObject))
			{
				GameObject prefab;
				if(!prefabs.TryGetValue(path, out prefab) || !prefab) prefabs[path] = prefab = Engine.MakePrefab(path, name);
				return prefab;
			}
			return null;
		}
		/// <summary>
		/// Does nothing and returns nothing in this stub, unlike Unity, which unloads unused assets
		/// and returns an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	// Downloads: the game's server stand-in answers its own address in process, file:// reads the
	// file, and anything else fails as on a device without that server. The request is done at once;
	// a coroutine that yields it goes on in the next frame.
	public class WWW : IDisposable
	{
		public const string GameServerAddress = "http://game-service.example/";
		public readonly string url;
		public string error;
		public byte[] bytes = new byte[0];
		public bool isDone = true;

		public WWW(string url)
		{
			this.url = url;
			if(url.StartsWith("file://")) Read(url.Substring(7));
			else if(Application.internetReachability == NetworkReachability.NotReachable) error = "Could not resolve host: no network";
			else if(url.StartsWith(GameServerAddress)) bytes = GameServer.Answer(url) ?? Fail("404 Not Found");
			else error = "Could not resolve host";
		}
		void Read(string path)
		{
			if(File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "Couldn't open file " + path;
		}
		byte[] Fail(string message) { error = message; return new byte[0]; }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}
		/// <summary>
		/// Empty in this stub, while in Unity Dispose releases the request.
		/// </summary>
		public void Dispose() { }
	}
}
