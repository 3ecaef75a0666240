using UnityEngine;

[System.Serializable]
public class GamepadExtended : MonoBehaviour
{
	private Player player;
	private bool pressed;
	private Vector3 pressPosition;

	virtual public void SetPlayer(Player value) {
		player = value;
	}

	virtual public void Update() {
		if(!player || Time.timeScale == 0 || !SingleTouch.Instance().GetInputEnabled()) {
			pressed = false;
			return;
		}

		// With the tilt scheme the device's tilt picks the lane and swipes only jump.
		bool tilt = PlayerPrefs.GetString("ControlScheme") == "tilt";
		if(tilt) {
			float x = Input.acceleration.x;
			int lane = 0;
			if(x < -0.2f) lane = -1;
			else if(x > 0.2f) lane = 1;
			player.OnInput(new Vector2(lane, 0), "absolute");
		}

		if(Input.GetMouseButtonDown(0)) {
			pressed = true;
			pressPosition = Input.mousePosition;
		}
		if(pressed && Input.GetMouseButtonUp(0)) {
			pressed = false;
			// A swipe is a move of more than 30 pixels: sideways shifts a lane, upwards jumps.
			Vector3 move = Input.mousePosition - pressPosition;
			if(Mathf.Abs(move.x) > 30 && Mathf.Abs(move.x) >= Mathf.Abs(move.y)) {
				if(!tilt) player.OnInput(new Vector2(Mathf.Sign(move.x), 0), "relative");
			}
			else if(move.y > 30) player.OnInput(new Vector2(0, 1), "relative");
		}
	}
}
