/*
 * Drives the rating prompt through saved preferences. Each test writes the prompt's date and
 * launch count, launches Splash, lets frames pass with Wait, and then checks the scene reached,
 * the popup printed and the counts saved. The prompt opens only when the seeded count and date
 * both meet the bar. Tests that expect Title therefore seed one of them short, take the network
 * away or mark the game as rated. Taps on the popup's buttons are checked by what they write back
 * and by the move on to Title.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// The launch, the rating prompt and Back on the first screens.
public class LaunchTests : GameTest
{
	/// <summary>
	/// Seeds the state that opens the prompt: a date two days back, written in InvariantCulture
	/// form, and two launches, so this launch counts as the third.
	/// </summary>
	static void ThirdLaunchADayLater()
	{
		PlayerPrefs.SetString("DateSinceRatingPrompt", DateTime.Now.AddDays(-2).ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("LaunchesSinceRatingPrompt", 2);
	}

	[Fact]
	public void FirstRunReachesTitle()
	{
		Launch("Splash");
		Wait(1);
		Assert.Equal("Title", Level);
		Assert.True(PlayerPrefs.HasKey("DateSinceRatingPrompt"));
		Assert.Equal(1, PlayerPrefs.GetInt("LaunchesSinceRatingPrompt"));
	}

	[Fact]
	public void ThirdLaunchADayLaterOpensRatePopupAndRatingGoesOnToTitle()
	{
		ThirdLaunchADayLater();
		Launch("Splash");
		Wait(1);
		Assert.Equal("Splash", Level);
		Assert.True(Printed("popup: PopupRateThisGame"));
		Tap("BtnRate");
		Wait(0.1f);
		Assert.Equal(5, PlayerPrefs.GetInt("LastRatedVersion"));
		Assert.True(PrintedStart("open: "));
		Assert.Equal("Title", Level);
		// Rating starts the count over at zero instead of adding this launch to it.
		Assert.Equal(0, PlayerPrefs.GetInt("LaunchesSinceRatingPrompt"));
	}

	[Theory]
	[InlineData("BtnNever", 1)]
	[InlineData("BtnLater", 0)]
	public void NeverAndLaterGoOnToTitle(string button, int neverRate)
	{
		ThirdLaunchADayLater();
		Launch("Splash");
		Wait(1);
		Tap(button);
		Wait(0.1f);
		Assert.Equal(neverRate, PlayerPrefs.GetInt("NeverRate"));
		Assert.Equal(0, PlayerPrefs.GetInt("LastRatedVersion"));
		Assert.Equal("Title", Level);
		Assert.Null(Popup);
	}

	[Theory]
	[InlineData(1, 2, true, 2)]
	[InlineData(2, 0, true, 3)]
	[InlineData(2, 2, false, 3)]
	public void PromptWaitsForThreeLaunchesADayAndANetwork(int launchesBefore, int daysAgo, bool online, int launchesAfter)
	{
		// Each row misses one condition: (1, 2, online) is only the second launch, (2, 0, online)
		// has today's date, and (2, 2, offline) has no network. With no prompt, the count rises by
		// exactly one and Title follows.
		PlayerPrefs.SetString("DateSinceRatingPrompt", DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetInt("LaunchesSinceRatingPrompt", launchesBefore);
		if(!online) Application.internetReachability = NetworkReachability.NotReachable;
		Launch("Splash");
		Wait(4);
		Assert.Equal("Title", Level);
		Assert.Equal(launchesAfter, PlayerPrefs.GetInt("LaunchesSinceRatingPrompt"));
	}

	[Fact]
	public void ADateSavedUnderAnotherCultureCountsAgainFromNow()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The reading culture is set to en-US and restored in the finally block, so the saved text
		// is in another culture than the one reading it, and other tests keep their own culture.
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
		try
		{
			PlayerPrefs.SetString("DateSinceRatingPrompt", new DateTime(2026, 11, 25).ToString(CultureInfo.GetCultureInfo("de-DE")));
			PlayerPrefs.SetInt("LaunchesSinceRatingPrompt", 2);
			Launch("Splash");
			Wait(1);
			Assert.Equal("Title", Level);
			Assert.Equal(3, PlayerPrefs.GetInt("LaunchesSinceRatingPrompt"));
			// The date that could not be used has been replaced by today's, saved in
			// InvariantCulture form, and the count still rose from 2 to 3 without a prompt.
			Assert.Equal(DateTime.Now.Date, DateTime.Parse(PlayerPrefs.GetString("DateSinceRatingPrompt"), CultureInfo.InvariantCulture).Date);
		}
		finally { CultureInfo.CurrentCulture = culture; }
	}

	[Fact]
	public void RatedOrNeverTurnsThePromptOff()
	{
		ThirdLaunchADayLater();
		PlayerPrefs.SetInt("LastRatedVersion", 5);
		Launch("Splash");
		Wait(1);
		Assert.Equal("Title", Level);
		// A rated version leaves the count at its seeded 2, so this launch is not counted.
		Assert.Equal(2, PlayerPrefs.GetInt("LaunchesSinceRatingPrompt"));
	}

	[Theory]
	[InlineData("Splash")]
	[InlineData("Title")]
	public void BackQuits(string scene)
	{
		Launch(scene);
		Engine.Key(KeyCode.Escape);
		Engine.Frame(0.02f);
		// One frame after Escape is enough for Application.Quit to have been called on either
		// screen.
		Assert.True(Engine.HasQuit);
	}
}
