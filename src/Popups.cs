using System;
using UnityEngine;

[System.Serializable]
public class Popups : MonoBehaviour
{
	/************************************************************
	Build the Popups singleton that we can use to display popups.
	Example: Popups.Instance().Open();  [This singleton is used because it needs to stay on the instance when switching scenes.]
	************************************************************/
	[System.NonSerialized]
	static private Popups instance;
	
	/************************************************************
	Instantiate the Popup Gameobject from the given Resources path.
	************************************************************/
	virtual public GameObject Open(string path) {
		// Pauses gameplay while the popup is shown; Close sets the time scale back to 1.
		Time.timeScale = 0;
		GameObject popup = (GameObject)Instantiate((GameObject)Resources.Load(path, typeof(GameObject)));
		// Clears pending touch state so the tap that opened the popup does not carry into it.
		SingleTouch.Instance().Reset();
		return popup;
	}

	/************************************************************
	Find the Popup Gameobject in the current scene and destroy it.
	Then reset the time scale to 1, this unpauses the game. 
	************************************************************/
	virtual public void Close(string value) {
		GameObject popup = null;

		// An empty name closes the first object tagged "Popup"; otherwise the object is looked up
		// by name.
		if(value.Length > 0) popup = GameObject.Find(value);
		else popup = GameObject.FindWithTag("Popup");

		if(!popup) return;
		
		// Untagging first keeps FindWithTag from returning this popup again in the same frame,
		// since Destroy only takes effect at the end of the frame.
		popup.tag = "Untagged";
		Destroy(popup);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Time.timeScale = 1;
	}
	
	/************************************************************
	Close the Popup in the current scene then open a new specified one.
	************************************************************/
	virtual public void CloseCurrentAndOpenNew(string path) {
		// Close runs first so the new popup is not found and destroyed, and so Open's pause wins
		// over Close's unpause.
		Close(string.Empty);
		Open(path);
	}
	
	/************************************************************
	Popups Singleton
	************************************************************/
	static public Popups Instance() {	
		if(instance == null) {
			instance = new GameObject("Popups").AddComponent<Popups>();
			// Kept across scene loads so the single instance survives scene switches.
			DontDestroyOnLoad(instance);
		}
		
		return instance;
	}
}
