/*
 * Fills an achievement popup when it starts, from the first entry in the Achievements queue, and
 * on any tap leaves the closing to the scene object tagged Scene; the popup keeps no state between
 * the two calls.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PopupAchievementEarned : MonoBehaviour
{
	/************************************************************
	Shows the first achievement in the queue, as Trophies shows its rows, and takes it off.
	************************************************************/
	virtual public void Start() {
		Achievement achievement = Achievements.Instance().GetFirstInQueue();
		((TextMesh)transform.Find("Label1").gameObject.GetComponent(typeof(TextMesh))).text = achievement.label1;
		((TextMesh)transform.Find("Label2").gameObject.GetComponent(typeof(TextMesh))).text = achievement.label2;
		((TextMesh)transform.Find("Description").gameObject.GetComponent(typeof(TextMesh))).text = Text2.AddLineBreaks(achievement.description, 42);
		((TextMesh)transform.Find("Reward").gameObject.GetComponent(typeof(TextMesh))).text = "Reward: " + Math2.GetIntFormatted(achievement.reward) + " coins";
	}

	/************************************************************
	Any tap closes it; the scene closes it and opens the next one in the queue.
	************************************************************/
	virtual public void OnClick(string target) {
		// If no active object is tagged Scene, FindWithTag gives null and this call throws.
		GameObject.FindWithTag("Scene").SendMessage("OnPopupAchievementEarnedClosed");
	}
}
