/*
 * Opens a menu scene and taps buttons, either by name or by sending a named handler with an
 * argument. It then lets frames pass and checks the scene reached, the popups printed, the saved
 * preferences and Time.timeScale. Several tests rest on the same pause rule. An open popup holds
 * timeScale at 0 and Back is ignored under it. Closing the last popup sets timeScale back to 1.
 * Scene changes are given two seconds of frames before the level is checked.
 */
using UnityEngine;
using Xunit;

// Title, the main menu, instructions, options, scene loading, popups and Back.
public class MenuTests : GameTest
{
	[Fact]
	public void TitlePlayAsksForASchemeThenALevelThenOpensThePreGameScreen()
	{
		Open("Title");
		Tap("BtnPlay");
		// With no scheme saved, the first Play asks for one. The choice is saved in lower case and
		// closes the popup, so the second Play goes on to the level choice.
		Assert.True(Printed("popup: PopupDefaultControlScheme"));
		Tap("Tilt");
		Assert.Equal("tilt", PlayerPrefs.GetString("ControlScheme"));
		Assert.Null(Popup);
		Tap("BtnPlay");
		Assert.True(Printed("popup: PopupSelectLevel"));
		Tap("Snow");
		Wait(2);
		Assert.Equal("LoadingWebAdvertisement", Level);
		// The tapped level becomes the one selected in Levels, which the pre-game screen then
		// opens for.
		Assert.Equal("Snow", Levels.Instance().selected.name);
	}

	[Theory]
	[InlineData("Title", "BtnMore", "MainMenu")]
	[InlineData("Title", "BtnShop", "Shop")]
	[InlineData("MainMenu", "BtnInstructions", "Instructions")]
	[InlineData("MainMenu", "BtnOptions", "Options")]
	[InlineData("MainMenu", "BtnScores", "TopScores")]
	[InlineData("MainMenu", "BtnShop", "Shop")]
	[InlineData("MainMenu", "BtnTrophies", "Trophies")]
	[InlineData("MainMenu", "BtnBack", "Title")]
	[InlineData("Instructions", "BtnHome", "Title")]
	[InlineData("Instructions", "BtnBack", "MainMenu")]
	[InlineData("Options", "BtnHome", "Title")]
	[InlineData("Options", "BtnBack", "MainMenu")]
	public void ButtonsLeaveForTheirScreens(string screen, string button, string next)
	{
		Open(screen);
		Tap(button);
		Wait(2);
		Assert.Equal(next, Level);
	}

	[Fact]
	public void MainMenuPlayAsksForALevelAgainThenOpensThePreGameScreen()
	{
		PlayerPrefs.SetString("ControlScheme", "swipe");
		// A saved scheme and a selected level are both seeded, yet Play from MainMenu still asks
		// for a level.
		Levels.Instance().Select("Field");
		Open("MainMenu");
		Tap("BtnPlay");
		Assert.True(Printed("popup: PopupSelectLevel"));
		Tap("Field");
		Wait(2);
		Assert.Equal("LoadingWebAdvertisement", Level);
	}

	[Fact]
	public void TitleSharingOpensTheSiteAndPaysItsTrophyOnce()
	{
		Open("Title");
		// Tap with two arguments sends the named handler with the button name. The second Facebook
		// tap must not pay again, which the single expected total of 200 coins checks.
		Tap("OnClickSocialMedia", "BtnFacebook");
		Tap("OnClickSocialMedia", "BtnFacebook");
		Tap("OnClickSocialMedia", "BtnTwitter");
		Assert.True(PrintedStart("open: https://www.facebook.com/"));
		Assert.True(PrintedStart("open: https://twitter.com/"));
		Assert.Equal(200, PlayerPrefs.GetInt("Coins"));
	}

	[Theory]
	[InlineData(2, "GR-366")]
	[InlineData(3, "Rookie")]
	public void AnOldSaveGetsGR366WhenTheSecondLogoLands(int newCharacters, string player)
	{
		// Rows differ only in NewCharacters. A value of 2 makes Title swap the saved player to
		// GR-366, while 3 leaves Rookie. Both rows end at 3, with input enabled again after the
		// second logo lands.
		PlayerPrefs.SetInt("NewCharacters", newCharacters);
		PlayerPrefs.SetString("Player", "Rookie");
		Open("Title");
		Wait(1);
		Assert.Equal(player, PlayerPrefs.GetString("Player"));
		Assert.Equal(3, PlayerPrefs.GetInt("NewCharacters"));
		Assert.True(SingleTouch.Instance().GetInputEnabled());
	}

	[Fact]
	public void OptionsSavesTheSchemeInLowerCaseAndShowsItSelected()
	{
		Open("Options");
		Transform schemes = GameObject.Find("ControlSchemes").transform;
		schemes.Find("Swipe");
		schemes.Find("Tilt");
		Tap("OnClickControlScheme", "Tilt");
		Assert.Equal("tilt", PlayerPrefs.GetString("ControlScheme"));
		// The chosen scheme's texture is shifted to x offset 0.5, and the other scheme's texture
		// is set back to 0.
		Assert.Equal(0.5f, schemes.Find("Tilt").renderer.material.mainTextureOffset.x);
		Assert.Equal(0f, schemes.Find("Swipe").renderer.material.mainTextureOffset.x);
	}

	static GameObject SfxSlider()
	{
		GameObject handle = GameObject.Find("Content").transform.Find("Sfx/Handle").gameObject;
		handle.GetComponent<Options_Slider_Audio>();
		return handle;
	}

	[Fact]
	public void OpeningOptionsSavesNothingAndASliderDragSavesTheVolumeTheNextVisitShows()
	{
		Launch("Options");
		GameObject handle = SfxSlider();
		Wait(1.5f);
		// Opening the screen and a second and a half of frames must not write either volume.
		Assert.False(PlayerPrefs.HasKey("Sfx") || PlayerPrefs.HasKey("Music"));
		// The drag runs from x 168 to x 492 along the slider's row. Both the saved volume and the
		// click sound's volume come out at about 0.75.
		Engine.Press(168, 682, handle);
		Engine.Drag(492, 682, 10);
		Engine.Release();
		Engine.Frame(0.02f);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("Sfx"), 2);
		Assert.Equal(0.75f, Sound.Instance().sfxClickButton.volume, 2);
		// Reloading Options shows the saved volume, with the new handle placed at local x 108.
		Scenes.Instance().LoadScene("Options");
		Engine.Frame(0.02f);
		handle = SfxSlider();
		Engine.Frame(0.02f);
		Assert.Equal(108, handle.transform.localPosition.x, 1);
	}

	[Fact]
	public void PreloadGoesThroughLoadingAndUnpauses()
	{
		Open("Title");
		Scenes.Instance().PreloadScene("MainMenu");
		Engine.Frame(0.02f);
		// Preloading shows the Loading scene from the next frame, then the target scene after half
		// a second, with time running again.
		Assert.Equal("Loading", Level);
		Wait(0.5f);
		Assert.Equal("MainMenu", Level);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PopupsPauseUntilClosedAndOneReplacesAnother()
	{
		Open("Title");
		Popups.Instance().Open("Popups/PopupSelectLevel");
		Assert.Equal(0, Time.timeScale);
		Popups.Instance().CloseCurrentAndOpenNew("Popups/PopupDefaultControlScheme");
		Engine.Frame(0.02f);
		// The replacement is an instantiated copy, so its name carries Unity's (Clone) suffix, and
		// the pause holds through the swap.
		Assert.Equal("PopupDefaultControlScheme(Clone)", Popup.name);
		Assert.Equal(0, Time.timeScale);
		Popups.Instance().Close(string.Empty);
		Engine.Frame(0.02f);
		Assert.Null(Popup);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void BackReachesTheSceneButNotUnderAPopup()
	{
		Open("MainMenu");
		Popups.Instance().Open("Popups/PopupSelectLevel");
		// Escape under the popup is ignored. Once the popup closes, the same key leaves MainMenu
		// for Title.
		Engine.Key(KeyCode.Escape);
		Wait(2);
		Assert.Equal("MainMenu", Level);
		Popups.Instance().Close(string.Empty);
		Engine.Key(KeyCode.Escape);
		Wait(2);
		Assert.Equal("Title", Level);
	}
}
