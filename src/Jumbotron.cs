/*
 * Writes power-up and special texts onto TextMesh children of this object named Powerup,
 * PowerupValue and Special; clearing the power-up also blanks its value.
 */
using UnityEngine;

[System.Serializable]
public class Jumbotron : MonoBehaviour
{
	virtual public void DisplayPowerup(string value) {
		SetText("Powerup", value);
		// Clearing the power-up clears its value too.
		if(value.Length == 0) SetText("PowerupValue", value);
	}

	virtual public void DisplayPowerupValue(string value) {
		SetText("PowerupValue", value);
	}

	virtual public void DisplaySpecial(string value) {
		SetText("Special", value);
	}

	private void SetText(string part, string value) {
		((TextMesh)transform.Find(part).GetComponent(typeof(TextMesh))).text = value;
	}
}
