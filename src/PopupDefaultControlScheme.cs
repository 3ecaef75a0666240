/*
 * Saves the tapped control scheme, lowercased, under the ControlScheme key of PlayerPrefs, then
 * closes through Popups.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PopupDefaultControlScheme : MonoBehaviour
{
	/************************************************************
	A tap on a scheme button (named after its scheme, as in Options) stores that scheme; Back
	or Close only closes.
	************************************************************/
	virtual public void OnClick(string target) {
		// Any target other than Back or Close is stored, whatever its name.
		if(target != "BtnBack" && target != "BtnClose") PlayerPrefs.SetString("ControlScheme", target.ToLower());
		Popups.Instance().Close(string.Empty);
	}
}
