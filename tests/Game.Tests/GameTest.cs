using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh run of the engine stand-in with empty preferences, as the start program
// does, and drives the game through its own scenes and messages.
public abstract class GameTest
{
	protected GameTest() { Engine.Reset(null); }

	protected static void Launch(string scene) { Engine.Launch(scene); }
	protected static void Wait(float seconds) { Engine.Run(seconds); }
	protected static void Tap(string message, string value) { Engine.Send(Engine.Target(), message, value); Engine.Frame(0.02f); }
	protected static GameObject Scene { get { return GameObject.FindWithTag("Scene"); } }
	protected static T Script<T>() where T : Component { return Scene.GetComponent<T>(); }
	protected static bool Printed(string line) { return Engine.Lines.Contains(line); }
	protected static string Text(string path) { return GameObject.Find(path).GetComponent<TextMesh>().text; }

	// Loads a scene as the game does and waits until its content has slid in.
	protected static void Open(string scene)
	{
		Scenes.Instance().LoadScene(scene);
		Engine.Frame(0.02f);
		Wait(1.5f);
	}
}
