/*
 * A lazily made singleton, kept across scene loads, that tracks whether mouse button 0 is held,
 * keeps an input flag for other code and measures layout cropping.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SingleTouch : MonoBehaviour
{
	private bool inputEnabled = true;
	private bool touching;
	[System.NonSerialized]
	static private SingleTouch instance;

	virtual public void Update() {
		// touching turns on only on the frame a press begins, so after Reset a held press stays
		// off until released and pressed again.
		if(Input.GetMouseButtonDown(0)) touching = true;
		if(!Input.GetMouseButton(0)) touching = false;
	}

	virtual public void EnableInput(bool value) {
		inputEnabled = value;
	}

	virtual public bool GetInputEnabled() {
		return inputEnabled;
	}

	/************************************************************
	Drops a touch in progress, so it does not carry into what opens next.
	************************************************************/
	virtual public void Reset() {
		touching = false;
	}

	/************************************************************
	The layout is 768 units wide and 1364 high. A screen shorter than that aspect cuts off
	the returned number of units; 0 on that aspect or a taller one.
	************************************************************/
	virtual public float GetCroppedPixels3() {
		// E.g. 1080x1920: 1920*768/1080 ≈ 1365.3, giving 0; 1080x1600: ≈ 1137.8, so about 226.2
		// units are cut.
		float cropped = 1364 - (float)Screen.height * 768 / Screen.width;
		if(cropped <= 0) cropped = 0;
		return cropped;
	}

	static public SingleTouch Instance() {
		if(instance == null) {
			instance = new GameObject("SingleTouch").AddComponent<SingleTouch>();
			DontDestroyOnLoad(instance);
		}

		return instance;
	}
}
