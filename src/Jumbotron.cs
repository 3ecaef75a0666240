using UnityEngine;

[System.Serializable]
public class Jumbotron : MonoBehaviour
{
	virtual public void DisplayPowerup(string value) {
		SetText("Powerup", value);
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
