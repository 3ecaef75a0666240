/*
 * Opens the promotion's form and scoreboard pages for the current Contest key. The OnGameOver
 * coroutine, which callers must start, first hides every child of the Banners object. It then
 * reports the run's yards to the game service and shows the banner named after the active contest.
 * Early exits leave all banners hidden: an empty key, no network, or a failed report with no
 * chances to win.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class ColtsPromotion : MonoBehaviour
{
	[System.NonSerialized]
	static private ColtsPromotion instance;

	virtual public void Enter() {
		StartCoroutine(GoogleAnalytics.Instance().Track("coltsPromotionAccessed", 1));

		WebViews.Instance().OpenWebView("http://game-service.example/push_notifications/ColtsGame/colts_form/"+Contest.Instance().key+Services.GetNoCache2());
	}

	virtual public void TermsAndConditions() {
		WebViews.Instance().OpenLocalWebView("WebViews/coltspromotion/terms.htm");
	}

	virtual public void ColtsScoreboard() {
		WebViews.Instance().OpenWebView("http://game-service.example/push_notifications/ColtsGame/colts_score/"+Contest.Instance().key+Services.GetNoCache2());
	}

	virtual public IEnumerator OnGameOver() {
		Gameplay gameplay = (Gameplay)GameObject.FindWithTag("Scene").GetComponent(typeof(Gameplay));

		GameObject[] banners = new GameObject[]{};
		Array list = new Array();
		foreach(Transform banner in GameObject.Find("Banners").transform) {
			list.Push(banner.gameObject);
			banner.gameObject.SetActiveRecursively(false);
		}
		banners = (GameObject[])list.ToBuiltin(typeof(GameObject));

		if(Contest.Instance().key.Length == 0) yield break;
		if(Application.internetReachability == NetworkReachability.NotReachable) yield break;
	
		// The yard count is truncated to a whole number before it goes into the URL.
		int bestYards = (int)((Scroller)GameObject.Find("Scroller").GetComponent(typeof(Scroller))).GetYards();
		WWW www = new WWW("http://game-service.example/push_notifications/services/game_on/"+Contest.Instance().key+"/"+bestYards+Services.GetNoCache2());
		yield return www;

		bool resultWasOk = true;
		if(!string.IsNullOrEmpty(www.error))  resultWasOk = false;
		if(string.IsNullOrEmpty(www.text)) resultWasOk = false;
		// Only a body of exactly 1 counts as success.
		if(www.text != "1") resultWasOk = false;
		www.Dispose();
		
		// A local copy, so the forced value below never changes Contest's own field.
		string currentContest = Contest.Instance().currentContest;
		
		if(resultWasOk) {
			currentContest = "colts";
			StartCoroutine(GoogleAnalytics.Instance().Track("playedDuringColtsPromotion", 1));
		} else {
			if(gameplay.chancesToWin == 0) yield break;
		}

		for(int i = 0; i < banners.Length; i++) {
			GameObject banner = banners[i];
			// Unity's null test skips banners destroyed while the request was pending.
			if(banner && banner.name == currentContest) banner.SetActiveRecursively(true);
		}
	}

	static public ColtsPromotion Instance() {	
		if(instance == null) {
			instance = new GameObject("ColtsPromotion").AddComponent<ColtsPromotion>();
			DontDestroyOnLoad(instance);
		}
		
		return instance;
	}
}
