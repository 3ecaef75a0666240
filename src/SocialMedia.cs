/*
 * Shares the game or a best distance by opening a Facebook or Twitter share page in the browser,
 * then has Achievements check the matching share achievement. Texts and the store address go
 * through Uri.EscapeDataString so spaces and '&' cannot break the query.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SocialMedia : MonoBehaviour
{
	/// <summary>
	/// The game's store page, the address that a share points to.
	/// </summary>
	static private string gameUrl = "https://play.google.com/store/apps/details?id=com.example.game";

	static public void FacebookShareGame() {
		FacebookShare("Come run with me!");
	}

	static public void TwitterShareGame() {
		TwitterShare("Come run with me!");
	}

	static public void FacebookShareBest(int best) {
		FacebookShare(GetBestText(best));
	}

	static public void TwitterShareBest(int best) {
		TwitterShare(GetBestText(best));
	}

	static private string GetBestText(int best) {
		return "I ran " + Math2.GetIntFormatted(best) + " yards! Can you beat it?";
	}

	static private void FacebookShare(string text) {
		Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(gameUrl) + "&quote=" + Uri.EscapeDataString(text));
		// The check runs as soon as the page is opened; nothing here learns whether the player
		// posted.
		Achievements.Instance().CheckFacebook();
	}

	static private void TwitterShare(string text) {
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text + " " + gameUrl));
		Achievements.Instance().CheckTwitter();
	}
}
