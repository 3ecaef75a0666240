using System;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstRunReachesTitle()
	{
		Launch("Splash");
		Wait(1);
		Assert.Equal("Title", Application.loadedLevelName);
		Assert.True(PlayerPrefs.HasKey("DateSinceRatingPrompt"));
	}
}
