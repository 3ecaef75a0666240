/*
 * Points the game's server at a test folder when needed, opens the screens that download from it,
 * and checks what they show or send. Serve always runs before the scene opens, and with no call
 * the server's own content is used. A download finishes inside the WWW constructor, so failures
 * reach the game as WWW errors: a missing file gives a 404, and no network gives an unresolved
 * host. Tests then read texts, textures, opened links, printed log lines and GameServer.Reports.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The top scores, the pre-game ad, the contest, the ads and Title's news feed: the parts that talk to the game's server.
public class OnlineTests : GameTest
{
	// null keeps the server as it is; "offline" takes the network away; "missing" serves from an
	// empty folder; any other reply is served as the given file from an otherwise empty folder.
	static void Serve(string path, string reply)
	{
		if(reply == null) return;
		if(reply == "offline") { Application.internetReachability = NetworkReachability.NotReachable; return; }
		string root = Path.Combine(Path.GetTempPath(), "game-server-test");
		// The folder is deleted first, so a file served by an earlier test cannot answer this one.
		if(Directory.Exists(root)) Directory.Delete(root, true);
		// Only the reply's folder is created. With "missing", no file is written, the server finds
		// nothing, and WWW turns that into a 404 error.
		Directory.CreateDirectory(Path.Combine(root, Path.GetDirectoryName(path)));
		if(reply != "missing") File.WriteAllText(Path.Combine(root, path), reply);
		GameServer.Root = root;
	}

	static string Names { get { return Text("TopScores/Content/TxtNames"); } }
	static Texture Ad { get { return GameObject.Find("LoadingWebAdvertisement/Content/Ad").renderer.material.mainTexture; } }

	[Fact]
	public void TopScoresListBothBoardsWithNamesCutAndYardsCapped()
	{
		Open("TopScores");
		// The first board lists MAX then JAY, and scores carry thousands separators and two spaces
		// before yds.
		Assert.StartsWith("MAX\nJAY\n", Names);
		Assert.StartsWith("9,999,999  yds\n2,450,310  yds\n", Text("TopScores/Content/TxtScores"));
		Tap("OnClickBtnToggleCategory", null);
		Wait(0.1f);
		Assert.StartsWith("DAN\nRIV\n", Names);
		// A texture offset of 0.5 on the toggle button marks the second board, and a second toggle
		// brings the first board back.
		Assert.Equal(0.5f, GameObject.Find("TopScores/Content/BtnToggleCategory").renderer.material.mainTextureOffset.x);
		Tap("OnClickBtnToggleCategory", null);
		Wait(0.1f);
		Assert.StartsWith("MAX\n", Names);
	}

	[Theory]
	[InlineData(0, "N/A", "I%20ran%200%20yards")]
	[InlineData(1234567, "1,234,567  yds", "I%20ran%201%2C234%2C567%20yards")]
	public void PersonalBestShowsAndIsShared(int best, string shown, string shared)
	{
		PlayerPrefs.SetInt("PersonalBest", best);
		Open("TopScores");
		// A best of 0 shows N/A. The shared text is checked in its URL-escaped form inside both
		// opened links.
		Assert.Equal(shown, Text("TopScores/Content/TxtPlayer"));
		Tap("OnClickSocialMedia", "BtnFacebook");
		Tap("OnClickSocialMedia", "BtnTwitter");
		Assert.Contains(Engine.Lines, l => l.StartsWith("open: https://www.facebook.com/") && l.Contains(shared));
		Assert.Contains(Engine.Lines, l => l.StartsWith("open: https://twitter.com/") && l.Contains(shared));
	}

	[Theory]
	[InlineData("none", "")]
	[InlineData("missing", "Unable to download.")]
	[InlineData("offline", "Unable to download.")]
	public void EmptyOrFailedBoard(string reply, string shown)
	{
		Serve("leaderboards/Game", reply);
		Open("TopScores");
		// A served "none" empties the board without an error text, while both a 404 and no network
		// show the failure message.
		Assert.Equal(shown, Names);
	}

	[Fact]
	public void ToggleIsIgnoredWhileADownloadRuns()
	{
		Open("TopScores");
		// Both calls run in the same frame, before the first download's coroutine resumes, so the
		// second call is dropped. Had it gone through, the board would be back on MAX instead of
		// DAN.
		Scene.GetComponent<TopScores>().OnClickBtnToggleCategory();
		Scene.GetComponent<TopScores>().OnClickBtnToggleCategory();
		Wait(0.1f);
		Assert.StartsWith("DAN\n", Names);
	}

	[Theory]
	[InlineData("Field", "Gameplay")]
	[InlineData("FlappyBird", "Gameplay_FlappyBird")]
	public void PreGameShowsAHintAndTheAdThenStartsTheLevel(string level, string scene)
	{
		Levels.Instance().Select(level);
		Open("LoadingWebAdvertisement");
		// The hint texture is one of load_hint1 to load_hint14.
		Assert.Matches("^load_hint([1-9]|1[0-4])$", GameObject.Find("LoadingWebAdvertisement/Content/Hint").renderer.material.mainTexture.name);
		Wait(2);
		// The ad texture is in place after 2 seconds. The screen still holds at 4 seconds and
		// hands over to the level's scene by 4.5 seconds.
		Assert.Equal(128, Ad.height);
		Wait(2);
		Assert.Equal("LoadingWebAdvertisement", Level);
		Wait(0.5f);
		Assert.Equal(scene, Level);
	}

	[Fact]
	public void ATapOnThePreGameScreenSlidesOutToItsScene()
	{
		Open("LoadingWebAdvertisement");
		// Tapping the button named Title leaves before the countdown ends, for Title instead of
		// the level.
		Tap("Title");
		Wait(1);
		Assert.Equal("Title", Level);
	}

	[Theory]
	[InlineData("offline")]
	[InlineData("missing")]
	[InlineData("not an image")]
	public void WithoutAnAdTheCountdownRunsAlone(string reply)
	{
		Serve("ingameads/ad_web1.png", reply);
		Open("LoadingWebAdvertisement");
		Wait(2);
		// An unreachable server, a 404 and bytes that are not an image all leave Ad null, and the
		// scene still moves to Gameplay on the usual time.
		Assert.Null(Ad);
		Wait(0.5f);
		Assert.Equal("Gameplay", Level);
	}

	[Fact]
	public void PreGameAdsTakeTurns()
	{
		// Heights of 128, 256 and 128 over three visits show two ads served in turn.
		foreach(int height in new[] { 128, 256, 128 })
		{
			Open("LoadingWebAdvertisement");
			Wait(2);
			Assert.Equal(height, Ad.height);
		}
	}

	[Theory]
	[InlineData(null, true)]
	[InlineData("offline", false)]
	[InlineData("missing", false)]
	public void SplashWaitsForTheJumbotronAds(string reply, bool filled)
	{
		Serve("ingameads/jumbotron_ad1.png", reply);
		Launch("Splash");
		Wait(1);
		Assert.Equal("Title", Level);
		Texture2D[] ads = Advertisements.Instance().jumbotron;
		// Slot 0 stays empty in every case, since Unity's bool conversion is false for a missing
		// texture.
		Assert.False(ads[0]);
		// Slots 1 and 2 fill only from the default server. Splash reaches Title within a second
		// either way.
		Assert.Equal(filled, ads[1] && ads[2]);
	}

	[Theory]
	[InlineData(null, "New York level now open: dodge the roadblocks!\nSnow storm hits the field\nMonthly top scores reset on the 1st")]
	[InlineData("offline", "")]
	[InlineData("missing", "")]
	public void TitleShowsTheNewestNews(string reply, string feed)
	{
		Serve("rss/news.xml", reply);
		Open("Title");
		Wait(1);
		// The feed shows the news items joined with newlines, and a failed download leaves it
		// empty.
		Assert.Equal(feed, Text("Title/Content/Bottom/Rss/Feed"));
	}

	[Fact]
	public void ColtsPagesOpenWithTheContestKey()
	{
		Launch("Title");
		string key = Contest.Instance().key;
		ColtsPromotion.Instance().Enter();
		ColtsPromotion.Instance().TermsAndConditions();
		ColtsPromotion.Instance().ColtsScoreboard();
		Wait(0.1f);
		Assert.Equal(PlayerPrefs.GetString("ContestKey"), key);
		// Each contest page's link carries the contest key, which is also saved as ContestKey.
		Assert.True(PrintedStart("open: http://game-service.example/push_notifications/ColtsGame/colts_form/" + key + "/"));
		Assert.True(PrintedStart("open: http://game-service.example/push_notifications/ColtsGame/colts_score/" + key + "/"));
		Assert.True(File.Exists(Engine.Lines.Find(l => l.EndsWith("terms.htm")).Substring("open: file://".Length)));
		Assert.True(Printed("log: analytics: coltsPromotionAccessed 1"));
	}

	// A run on the Field whose scene holds the "colts" banner and another one.
	static Transform StartRun()
	{
		PlayerPrefs.SetString("ControlScheme", "swipe");
		Levels.Instance().Select("Field");
		Launch("Gameplay");
		Transform banners = GameObject.Find("Banners").transform;
		banners.Find("colts");
		banners.Find("other");
		Wait(1);
		return banners;
	}

	/// <summary>
	/// The tenth of a second after OnGameOver lets the game over send its report and set the
	/// banners before the asserts.
	/// </summary>
	static void GameOver() { Scene.GetComponent<Gameplay>().OnGameOver(); Wait(0.1f); }

	[Fact]
	public void GameOverReportsTheYardsAndShowsTheColtsBanner()
	{
		Transform banners = StartRun();
		GameOver();
		// The single report is the contest key and the personal best, separated by one space.
		Assert.Equal(Contest.Instance().key + " " + PlayerPrefs.GetInt("PersonalBest"), Assert.Single(GameServer.Reports));
		Assert.True(banners.Find("colts").gameObject.activeSelf);
		Assert.False(banners.Find("other").gameObject.activeSelf);
	}

	[Theory]
	[InlineData("offline", 1, false)]
	[InlineData("no key", 1, false)]
	[InlineData("refused", 0, false)]
	[InlineData("refused", 1, true)]
	public void WithoutAReportOnlyARunningContestsBannerShows(string how, int chancesToWin, bool shown)
	{
		Transform banners = StartRun();
		Scene.GetComponent<Gameplay>().chancesToWin = chancesToWin;
		Contest.Instance().currentContest = "colts";
		if(how == "offline") Application.internetReachability = NetworkReachability.NotReachable;
		if(how == "no key") Contest.Instance().key = string.Empty;
		// The server holds no report path for this key, so the reply is an error.
		if(how == "refused") Contest.Instance().key = "unknown?";
		GameOver();
		// No row sends a report. The colts banner shows only when the server refused the report
		// and chancesToWin is 1. Without network or without a key, it stays hidden.
		Assert.Empty(GameServer.Reports);
		Assert.Equal(shown, banners.Find("colts").gameObject.activeSelf);
		Assert.False(banners.Find("other").gameObject.activeSelf);
	}
}
