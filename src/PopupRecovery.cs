using UnityEngine;

[System.Serializable]
public class PopupRecovery : MonoBehaviour
{
	/// <summary>
	/// "BtnUse" spends the Recovery item to revive the player; anything else ends the game.
	/// </summary>
	virtual public void OnClick(string target) {
		Gameplay gameplay = (Gameplay)GameObject.FindWithTag("Scene").GetComponent(typeof(Gameplay));
		if(target == "BtnUse") {
			HeadsUpDisplay headsUpDisplay = (HeadsUpDisplay)GameObject.Find("HeadsUpDisplay").GetComponent(typeof(HeadsUpDisplay));
			PlayerPrefs.SetString("Slot_" + headsUpDisplay.GetRecoverySlot(), string.Empty);
			Popups.Instance().Close(string.Empty);
			gameplay.player.SetInvincible(3);
			return;
		}
		Popups.Instance().Close(string.Empty);
		gameplay.sfxGameOver.Play();
		gameplay.OnGameOver();
	}
}
