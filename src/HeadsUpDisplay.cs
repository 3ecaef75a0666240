using UnityEngine;

[System.Serializable]
public class HeadsUpDisplay : MonoBehaviour
{
	/// <summary>
	/// The first slot holding a Recovery item, 0 when none does.
	/// </summary>
	virtual public int GetRecoverySlot() {
		for(int i = 1; i <= 3; i++) {
			if(PlayerPrefs.GetString("Slot_" + i) == "Recovery") return i;
		}
		return 0;
	}

	/// <summary>
	/// The power-up bar's length, 1 when full.
	/// </summary>
	virtual public void RenderTimer(float value) {
		Transform timer = transform.Find("Timer");
		Vector3 scale = timer.localScale;
		scale.x = value;
		timer.localScale = scale;
	}

	/// <summary>
	/// A tap on a slot ("Slot1".."Slot3") uses its item on the player and empties the slot.
	/// </summary>
	virtual public void OnClick(string target) {
		string slot = "Slot_" + target.Replace("Slot", string.Empty);
		Player player = ((Gameplay)GameObject.FindWithTag("Scene").GetComponent(typeof(Gameplay))).player;
		if(!player.CanUsePowerup()) return;

		switch(PlayerPrefs.GetString(slot)) {
			case "Boost": player.SetBoost(50); break;
			case "MegaBoost": player.SetBoost(100); break;
			case "Wings": player.SetWings(10); break;
			case "Timer": player.SetBulletTime(10); break;
			case "Recovery": player.SetInvincible(3); break;
			default: return;
		}
		PlayerPrefs.SetString(slot, string.Empty);
	}
}
