using System;
using UnityEngine;

[System.Serializable]
public class Scenes : MonoBehaviour
{
	/************************************************************
	Build the Scenes singleton that we can use to load scenes.
	Example: Scenes.Instance().LoadScene("Preload");  [This singleton is used because it needs to stay on the instance when switching scenes.]
	************************************************************/
	private string nextScene = string.Empty;
	private string currentScene = string.Empty;
	private bool loading;
	[System.NonSerialized]
	static private Scenes instance;

	/************************************************************
	Called from other scripts
	************************************************************/
	virtual public void LoadScene(string scene) {
		// Ignores new requests until OnLevelWasLoaded clears the flag, so two loads cannot
		// overlap.
		if(loading) return;

		OnLoadStarted(scene);
		OnLoadSceneComplete();
	}

	virtual public void PreloadScene(string scene) {
		if(loading) return;

		OnLoadStarted(scene);
		// Loads the intermediate "Loading" scene; that scene is expected to call
		// OnLoadSceneComplete to reach nextScene.
		Application.LoadLevel("Loading");
	}

	/************************************************************
	Triggered from the Preload scene
	************************************************************/
	virtual public void OnLoadSceneComplete() {
		// Remembers the requested scene as current before loading it.
		currentScene = nextScene;
		Application.LoadLevel(currentScene);
	}

	/************************************************************
	This is triggered when the Scene has loaded
	************************************************************/
	virtual public void OnLevelWasLoaded(int level) {
		// Only a load started through this class frees assets and unpauses, once its scene is in;
		// other level loads, and the Loading scene on the way, are ignored.
		if(!loading || Application.loadedLevelName == "Loading") return;

		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		loading = false;
		// Undoes the pause set by OnLoadStarted.
		Time.timeScale = 1;
	}

	/************************************************************
	Pause the Game
	************************************************************/
	private void OnLoadStarted(string scene) {
		loading = true;
		// Gameplay stays frozen from the request until the new scene reports loaded.
		Time.timeScale = 0;

		nextScene = scene;
	}

	/************************************************************
	Scenes Singleton
	************************************************************/
	static public Scenes Instance() {	
		if(instance == null) {
			instance = new GameObject("Scenes").AddComponent<Scenes>();
			DontDestroyOnLoad(instance);
		}
		
		return instance;
	}
}
