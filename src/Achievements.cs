/*
 * Awake reads the achievement definitions from an XML resource into list. Game code then calls a
 * Check method with a counter's current value. Each Check method scans list for entries of its
 * type and pays each earned entry's coin reward once, recorded by a PlayerPrefs flag keyed by type
 * and goal. Most types also show a Jumbotron notice and push the entry onto queue, which callers
 * drain with GetAmountInQueue and GetFirstInQueue. Counter-style checks keep the previous value
 * they were given, so goals already passed on an earlier call are skipped.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class Achievements : MonoBehaviour
{
	/// <summary>
	/// Replaced as a whole by LoadXML, in the XML's node order.
	/// </summary>
	public Achievement[] list = new Achievement[]{};
	/// <summary>
	/// First-in, first-out list of earned achievements waiting to be shown; AddToQueue and
	/// GetFirstInQueue rebuild the array on every change.
	/// </summary>
	private Achievement[] queue = new Achievement[]{};
	/// <summary>
	/// The previous value passed to the matching Check method; it starts at 0 on every new instance
	/// and is never persisted.
	/// </summary>
	private int yardsInOneRun;
	private int yardsTotal;
	private int enemiesJumpedTotal;
	private int enemiesKilledTotal;
	private int holesJumpedTotal;
	private Jumbotron jumbotron;
	[System.NonSerialized]
	static private Achievements instance;

	virtual public void Awake() {
		LoadXML();
	}

	virtual public void Start() {}

	private void LoadXML() {
		// Resources.Load returns null when the asset is missing, so reading text then throws.
		string fileText = ((TextAsset)Resources.Load("XML/achievements", typeof(TextAsset))).text;
		XMLParser xmlParser = new XMLParser(); 
		XMLNode xml = xmlParser.Parse(fileText);
		Array entries = new Array();
		
		for(int i = 0; i < xml.GetNodeList("doc>0>achievements>0>achievement").length; i++) {
			XMLNode achievementNode = xml.GetNodeList("doc>0>achievements>0>achievement")[i] as XMLNode;
			Achievement achievement = new Achievement();
			
			achievement.type = achievementNode.GetValue("@type");
			// goal is a float and also forms part of the PlayerPrefs key and the analytics name,
			// so a goal of 500 becomes the text 500 in both.
			achievement.goal = UnityScript.Lang.UnityBuiltins.parseFloat(achievementNode.GetValue("@goal"));
			achievement.reward = UnityScript.Lang.UnityBuiltins.parseInt(achievementNode.GetValue("@reward"));
			achievement.label1 = achievementNode.GetValue("@label1");
			achievement.label2 = achievementNode.GetValue("@label2");
			achievement.description = achievementNode.GetValue("@description");
			achievement.image = achievementNode.GetValue("@image");
			
			entries.Push(achievement);
		}
		
		list = (Achievement[])entries.ToBuiltin(typeof(Achievement));
	}


	/// <summary>
	/// Coins are capped, for example 99999990 plus a reward of 50 gives 100000040, which is stored
	/// as 99999999.
	/// </summary>
	private void GiveReward(Achievement achievement) {
		int currentCoins = PlayerPrefs.GetInt("Coins");
		currentCoins = currentCoins + achievement.reward;
		if(currentCoins > 99999999) currentCoins = 99999999;
		PlayerPrefs.SetInt("Coins", currentCoins);
		StartCoroutine(GoogleAnalytics.Instance().Track("achievement"+achievement.type + achievement.goal, 1));
	}
	
	/// <summary>
	/// The type must carry the selected level's suffix. An entry qualifies when previous value ≤
	/// goal ≤ value: with goal 1000, previous 800 and value 1200 it passes. A next call with 1500
	/// skips it, because the previous value of 1200 is above 1000.
	/// </summary>
	virtual public void CheckYardsInOneRun(int value) {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != ("YardsInOneRun"+Levels.Instance().selected.GetPrefSuffix())) continue;
			if(yardsInOneRun > achievement.goal) continue;
			if(value < achievement.goal) continue;
			
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			// Pays only when the flag is still 0 and a Jumbotron component was found.
			if(alreadyGotAchievement == 0 && GetJumbotron()) {
				GiveReward(achievement);
				GetJumbotron().DisplaySpecial("achievement");
				AddToQueue(achievement);
			}
			
			// The flag is written whether or not the reward branch ran.
			PlayerPrefs.SetInt(label, 1);
		}
		
		// Stored for the next call's range check.
		yardsInOneRun = value;
	}
	
	virtual public void CheckYardsTotal(int value) {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "YardsTotal"+Levels.Instance().selected.GetPrefSuffix()) continue;
			if(yardsTotal > achievement.goal) continue;
			if(value < achievement.goal) continue;
			
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0 && GetJumbotron()) {
				GiveReward(achievement);
				GetJumbotron().DisplaySpecial("achievement");
				AddToQueue(achievement);
			}
			
			PlayerPrefs.SetInt(label, 1);
		}
		
		yardsTotal = value;
	}
	
	/// <summary>
	/// Has no previous value and needs no Jumbotron: any value at or above a goal pays once, and
	/// the entry is queued without a Jumbotron notice.
	/// </summary>
	virtual public void CheckCoinsSpent(int value) {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "CoinsSpent") continue;
			if(value < achievement.goal) continue;
			
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0) {
				GiveReward(achievement);
				AddToQueue(achievement);
			}
			
			PlayerPrefs.SetInt(label, 1);
		}
	}
	
	virtual public void CheckEnemiesJumpedTotal(int value) {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "EnemiesJumpedTotal") continue;
			if(enemiesJumpedTotal > achievement.goal) continue;
			if(value < achievement.goal) continue;

			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0 && GetJumbotron()) {
				GiveReward(achievement);
				GetJumbotron().DisplaySpecial("achievement");
				AddToQueue(achievement);
			}
			
			PlayerPrefs.SetInt(label, 1);
		}
		
		enemiesJumpedTotal = value;
	}
	
	virtual public void CheckEnemiesKilledTotal(int value) {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "EnemiesKilledTotal") continue;
			if(enemiesKilledTotal > achievement.goal) continue;
			if(value < achievement.goal) continue;

			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0 && GetJumbotron()) {
				GiveReward(achievement);
				GetJumbotron().DisplaySpecial("achievement");
				AddToQueue(achievement);
			}
			
			PlayerPrefs.SetInt(label, 1);
		}
		
		enemiesKilledTotal = value;
	}
	
	virtual public void CheckHolesJumpedTotal(int value) {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "HolesJumpedTotal") continue;
			if(holesJumpedTotal > achievement.goal) continue;
			if(value < achievement.goal) continue;
			
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0 && GetJumbotron()) {
				GiveReward(achievement);
				GetJumbotron().DisplaySpecial("achievement");
				AddToQueue(achievement);
			}
			
			PlayerPrefs.SetInt(label, 1);
		}

		holesJumpedTotal = value;
	}

	/// <summary>
	/// A value of 0 is ignored. Entries qualify in the other direction, when the value is at or
	/// below the goal, so 5 meets goals of 10 and 50 but not 3. Rewards are paid but not queued or
	/// displayed.
	/// </summary>
	virtual public void CheckGlobalScore(int value) {
		if(value == 0) return;

		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "GlobalScore") continue;
			if(value > achievement.goal) continue;
		
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0) GiveReward(achievement);
			
			PlayerPrefs.SetInt(label, 1);
		}
	}

	/// <summary>
	/// Every Facebook entry pays once, with no goal check; CheckTwitter and CheckContest below work
	/// the same way for their types.
	/// </summary>
	virtual public void CheckFacebook() {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "Facebook") continue;
			
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0) GiveReward(achievement);
			
			PlayerPrefs.SetInt(label, 1);
		}
	}

	virtual public void CheckTwitter() {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "Twitter") continue;

			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0) GiveReward(achievement);
			
			PlayerPrefs.SetInt(label, 1);
		}
	}

	virtual public void CheckContest() {
		for(int i = 0; i < list.Length; i++) {
			Achievement achievement = list[i];
			if(achievement.type != "Contest") continue;
			
			string label = GetPlayerPrefLabel(achievement);
			int alreadyGotAchievement = PlayerPrefs.GetInt(label);
			if(alreadyGotAchievement == 0) GiveReward(achievement);
			
			PlayerPrefs.SetInt(label, 1);
		}
	}

	/// <summary>
	/// For example, type YardsTotal with goal 500 gives the key AchievementYardsTotal500.
	/// </summary>
	virtual public string GetPlayerPrefLabel(Achievement achievement) {
		return "Achievement"+achievement.type + achievement.goal;
	}

	private void AddToQueue(Achievement achievement) {
		Array array = (Array)queue;
		array.Push(achievement);
		queue = (Achievement[])array.ToBuiltin(typeof(Achievement));
	}

	/// <summary>
	/// Reads index 0 before shifting, so calling it on an empty queue throws
	/// IndexOutOfRangeException; check GetAmountInQueue first.
	/// </summary>
	virtual public Achievement GetFirstInQueue() {
		Achievement first = queue[0];

		Array array = (Array)queue;
		array.Shift();
		queue = (Achievement[])array.ToBuiltin(typeof(Achievement));

		return first;
	}

	virtual public int GetAmountInQueue() {
		return queue.Length;
	}

	private Jumbotron GetJumbotron() {
		// The cached component is looked up again whenever it is null or destroyed, for example
		// after a scene change.
		if(!jumbotron) jumbotron = (Jumbotron)GameObject.Find("Jumbotron").GetComponent(typeof(Jumbotron));
		return jumbotron;
	}

	/// <summary>
	/// The new object is not marked DontDestroyOnLoad. Once the scene destroys it, the next call
	/// makes a fresh instance that reloads the XML and resets the previous-value counters.
	/// </summary>
	static public Achievements Instance() {	
		if(instance == null) instance = new GameObject("Achievements").AddComponent<Achievements>();
		return instance;
	}
}
