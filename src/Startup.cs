using System;
using UnityEngine;

[System.Serializable]
public class Startup : MonoBehaviour
{
	/************************************************************
	Called from every scene's Awake. Starts the kept singletons that no other script starts;
	each keeps itself once made, so later calls change nothing.
	************************************************************/
	static public void Init() {
		AndroidHardwareButtons.Instance();
		Sound.Instance();
		// The first run starts the clock that Splash uses for the rating prompt.
		if(!PlayerPrefs.HasKey("DateSinceRatingPrompt")) PlayerPrefs.SetString("DateSinceRatingPrompt", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
