using UnityEngine;

[System.Serializable]
public class Sharpnado : MonoBehaviour
{
	private Player player;
	private float time;

	virtual public void Update() {
		if(time == 0) return;
		time -= Time.deltaTime;
		if(time < 0) time = 0;

		// While it rises, the platform carries its rider up, 3 yards at most.
		GameObject placement = GetPlacement();
		Transform platform = placement.transform.parent;
		if(GetDirection() == 1 && placement.animation.isPlaying && platform.position.y < 3) {
			platform.position = platform.position + new Vector3(0, 2 * Time.deltaTime, 0);
		}
	}

	virtual public void SetPlayer(Player value) {
		player = value;
	}

	virtual public void SetTime(float value) {
		time = value;
	}

	virtual public float GetTime() {
		return time;
	}

	/// <summary>
	/// 1 while rising, -1 in the last second as it falls, 0 when off.
	/// </summary>
	virtual public int GetDirection() {
		if(time > 1) return 1;
		if(time > 0) return -1;
		return 0;
	}

	/// <summary>
	/// The spot on the platform that the player rides.
	/// </summary>
	virtual public GameObject GetPlacement() {
		return transform.Find("Platform").Find("Placement").gameObject;
	}
}
