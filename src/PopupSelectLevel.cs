/*
 * Picks a level by the tapped button's name, closes the popup, then sends the scene a BtnPlay
 * click so play starts through the scene's own OnClick.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PopupSelectLevel : MonoBehaviour
{
	/************************************************************
	A tap on a level selects it and goes on with Play; Back or Close only closes.
	************************************************************/
	virtual public void OnClick(string target) {
		if(target == "BtnBack" || target == "BtnClose") {
			Popups.Instance().Close(string.Empty);
			return;
		}

		Levels.Instance().Select(target);
		Popups.Instance().Close(string.Empty);
		GameObject.FindWithTag("Scene").SendMessage("OnClick", "BtnPlay");
	}
}
