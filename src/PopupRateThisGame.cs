/*
 * Records the answer to a rating prompt in PlayerPrefs, then closes the popup and loads the Title
 * scene; Rate saves whatever SetVersion set, or 0 if it was never called.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PopupRateThisGame : MonoBehaviour
{
	private int version;

	virtual public void SetVersion(int value) {
		version = value;
	}

	/************************************************************
	Rate stores this version as rated and opens the store page, Never stops the prompt for
	good, Later asks again on a later launch. Each goes on to the Title screen.
	************************************************************/
	virtual public void OnClick(string target) {
		if(target == "BtnRate") {
			PlayerPrefs.SetInt("LastRatedVersion", version);
			Application.OpenURL("market://details?id=com.example.game");
		}
		else if(target == "BtnNever") PlayerPrefs.SetInt("NeverRate", 1);
		else if(target != "BtnLater") return;

		// Later falls through to here without saving anything; any other target has already
		// returned and left the popup open.
		Popups.Instance().Close(string.Empty);
		Scenes.Instance().LoadScene("Title");
	}
}
