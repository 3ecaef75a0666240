using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh run of the engine stand-in with empty preferences, as the start program
// does, and drives the game through its own scenes and messages.
public abstract class GameTest
{
	protected GameTest()
	{
		Engine.Reset(null);
		GameServer.Root = Path.Combine(AppContext.BaseDirectory, "server");
		GameServer.Reports.Clear();
	}

	protected static void Launch(string scene) { Engine.Launch(scene); }
	protected static void Wait(float seconds) { Engine.Run(seconds); }
	// A tap: the message that a button sends, to the open popup, else to the scene.
	protected static void Tap(string message, string value) { Engine.Tap(message, value); Engine.Frame(0.02f); }
	protected static void Tap(string button) { Tap("OnClick", button); }
	protected static GameObject Scene { get { return GameObject.FindWithTag("Scene"); } }
	protected static GameObject Popup { get { return GameObject.FindWithTag("Popup"); } }
	protected static string Level { get { return Application.loadedLevelName; } }
	protected static bool Printed(string line) { return Engine.Lines.Contains(line); }
	protected static bool PrintedStart(string start) { return Engine.Lines.Exists(l => l.StartsWith(start)); }
	protected static string Text(string path) { return GameObject.Find(path).GetComponent<TextMesh>().text; }

	// Loads a scene as the game does and waits until its content has slid in.
	protected static void Open(string scene)
	{
		if(!Scene) Launch(scene);
		else { Scenes.Instance().LoadScene(scene); Engine.Frame(0.02f); }
		Wait(1.5f);
	}
}
