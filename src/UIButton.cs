/*
 * Holds the two argument strings a screen reads back from a button, a scroll-pane flag, and the
 * selected look, which SetSelected shows by sliding the material's texture offset.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UIButton : MonoBehaviour
{
	/// <summary>
	/// Arguments that the screen reads back from the button, e.g. the Shop's "type_cost_label".
	/// </summary>
	public string upArgument = string.Empty;
	public string outArgument = string.Empty;
	private bool insideScrollPane;

	/************************************************************
	The texture holds both states side by side: the left half shows the button as it is, the
	right half shows it selected.
	************************************************************/
	virtual public void SetSelected(bool value) {
		// In Unity, renderer.material gives this button its own material copy, so the offset moves
		// only this button.
		Vector2 offset = renderer.material.mainTextureOffset;
		offset.x = value ? 0.5f : 0;
		renderer.material.mainTextureOffset = offset;
	}

	virtual public void SetInsideScrollPane(bool value) {
		insideScrollPane = value;
	}
}
