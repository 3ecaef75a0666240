// Starts the game: does the engine's part. Loads Splash, runs frames, and takes typed commands for
// taps, keys and drags from standard input (see the README); prints scene loads, opened popups and
// addresses, and log lines as they happen. Ends at the end of input or when the game quits.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		Engine.Printed += Console.WriteLine;
		List<string[]> parts = new List<string[]>();
		Engine.SceneLoaded += scene => parts.FindAll(p => p[1] == scene.name).ForEach(p => Make(scene.transform.Find(p[2]).gameObject, p, 3));
		Engine.Reset(args.Length > 1 && args[0] == "--prefs" ? args[1] : "prefs.txt");
		Engine.Launch("Splash");
		string line;
		while(!Engine.HasQuit && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(w.Length == 0 || w[0].StartsWith("#")) continue;
			switch(w[0])
			{
				case "wait": Engine.Run(Number(w[1])); break;
				case "tap": Engine.Tap(w[1], Rest(w, 2)); Engine.Frame(0.02f); break;
				case "send": Engine.Send(GameObject.Find(w[1]), w[2], Rest(w, 3)); Engine.Frame(0.02f); break;
				case "back": Engine.Key(KeyCode.Escape); Engine.Frame(0.02f); break;
				case "part": parts.Add(w); break;
				case "press": Engine.Press(Number(w[1]), Number(w[2]), Make(GameObject.Find(w[3]), w, 4)); Engine.Frame(0.02f); break;
				case "drag": Engine.Drag(Number(w[1]), Number(w[2]), 10); break;
				case "release": Engine.Release(); Engine.Frame(0.02f); break;
				case "tilt": Input.acceleration = new Vector3(Number(w[1]), 0, 0); break;
				case "net": Application.internetReachability = w[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
				case "texts": foreach(string t in Engine.Texts()) Console.WriteLine("text: " + t); break;
				case "prefs": foreach(string p in Engine.Prefs()) Console.WriteLine("pref: " + p.Replace('\t', ' ')); break;
				default: Console.WriteLine("unknown command: " + w[0]); break;
			}
		}
	}

	// The words from the given one on, as one argument.
	static string Rest(string[] w, int from) { return w.Length > from ? string.Join(" ", w, from, w.Length - from) : string.Empty; }

	static float Number(string value) { return float.Parse(value, CultureInfo.InvariantCulture); }

	// Puts the script that the command's word at that place names on the object, where missing.
	static GameObject Make(GameObject target, string[] w, int script)
	{
		if(w.Length > script) target.GetComponent(Type.GetType(w[script] + ", Game"));
		return target;
	}
}
