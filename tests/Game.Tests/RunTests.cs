/*
 * Plays runs on a seeded random course. StartRun saves the control scheme, character and level,
 * opens Gameplay and clears the pooled enemies and holes. A test then places one obstacle a set
 * distance ahead, feeds in swipes, tilt or power-ups, and lets time pass. Results are read from
 * the runner's position and state, the HUD texts, and the totals the game over writes to
 * PlayerPrefs. Nothing meets the runner unless a test placed it, so each death or jump comes from
 * that obstacle.
 */
using UnityEngine;
using Xunit;

// A run, from the character's start to the saved game over, and the garbage bin.
public class RunTests : GameTest
{
	static Player Runner { get { return Scene.GetComponent<Gameplay>().player; } }
	static Enemy[] Enemies { get { return ObjectPools.Instance().GetEnemies(); } }

	// Opens Gameplay and sends the pooled enemies and holes far ahead, so only the ones a test
	// places meet the player.
	static void StartRun(string level, string character)
	{
		PlayerPrefs.SetString("ControlScheme", "swipe");
		PlayerPrefs.SetString("Player", character);
		Levels.Instance().Select(level);
		// A fixed seed gives every run the same random course.
		Random.seed = 7;
		Open("Gameplay");
		ClearField();
	}
	static void ClearField()
	{
		// Pooled obstacles parked at z 100000 stay out of reach but remain in the pools, so
		// Enemies and GetHoles still return them for PlaceAhead.
		foreach(Enemy e in Enemies) e.transform.position = new Vector3(0, 0, 100000);
		foreach(Hole h in ObjectPools.Instance().GetHoles()) h.transform.position = new Vector3(0, 0, 100000);
	}
	/// <summary>
	/// Puts the target in the middle lane at the runner's height, the given yards ahead. For
	/// example, with the runner at (1.5, 0, 40) and 3 yards, the target goes to (0, 0, 43).
	/// </summary>
	static void PlaceAhead(Component target, float yards) { target.transform.position = Runner.transform.position + new Vector3(-Runner.transform.position.x, 0, yards); }
	static void Swipe(float x, float y)
	{
		// The press starts at the centre of the 768 by 1364 screen, on the Gamepad object, and the
		// release comes at (x, y) after the drag.
		Engine.Press(384, 682, GameObject.Find("Gamepad"));
		Engine.Frame(0.02f);
		Engine.Drag(x, y, 10);
		Engine.Release();
		Engine.Frame(0.02f);
	}
	static void TapSlot(string item)
	{
		PlayerPrefs.SetString("Slot_1", item);
		// The HUD handler is sent by name with the slot's button name, so the seeded item is used
		// as if the slot were tapped.
		Engine.Send(GameObject.Find("HeadsUpDisplay"), "OnClick", "Slot1");
	}

	[Fact]
	public void ChosenCharacterRunsAndItsYardsReachTheOneRunAchievement()
	{
		PlayerPrefs.SetString("ControlScheme", "swipe");
		PlayerPrefs.SetString("Player", "Rookie");
		Levels.Instance().Select("Field");
		Open("LoadingWebAdvertisement");
		// Up to 500 frames of 0.02 seconds, 10 seconds in all, let the pre-game screen hand over.
		// ClearField runs only after Gameplay is up.
		for(int i = 0; i < 500 && Level != "Gameplay"; i++) Engine.Frame(0.02f);
		ClearField();
		Assert.Equal("Rookie", Runner.gameObject.name);
		// The Field level has no holes.
		Assert.Empty(ObjectPools.Instance().GetHoles());
		Wait(50);
		// Fifty seconds with nothing in the way are enough to reach the one-run yards achievement.
		Assert.Equal(1, PlayerPrefs.GetInt("AchievementYardsInOneRun500"));
	}

	[Fact]
	public void GameOverSavesTheRunThatTrophiesAndTopScoresShowAfterBack()
	{
		StartRun("Field", "Rookie");
		PlaceAhead(Enemies[0], 3);
		Wait(2);
		int yards = PlayerPrefs.GetInt("Yards");
		// An enemy 3 yards ahead ends the run within 2 seconds, at 15 to 20 yards.
		Assert.InRange(yards, 15, 20);
		Engine.Key(KeyCode.Escape);
		Wait(0.1f);
		Assert.Equal("Title", Level);
		Open("Trophies");
		Assert.Equal(Math2.GetIntFormatted(yards), Text("Yards"));
		Open("TopScores");
		// TopScores shows the yards with no separator, since a value below 1000 needs none.
		Assert.Equal(yards + "  yds", Text("TopScores/Content/TxtPlayer"));
	}

	[Theory]
	[InlineData(600, 682, 1.5f, false)]
	[InlineData(168, 682, -1.5f, false)]
	[InlineData(384, 900, 0, true)]
	[InlineData(400, 690, 0, false)]
	public void SwipesShiftLanesAndJump(float x, float y, float lane, bool jumps)
	{
		StartRun("Field", "Rookie");
		// Each press starts at (384, 682). A move of 216 pixels right shifts one lane to x 1.5,
		// and 216 left to x -1.5. A move of 218 up jumps without a lane change, and a move of 16
		// by 8 does nothing.
		Swipe(x, y);
		Wait(0.1f);
		Assert.Equal(jumps, Runner.transform.position.y > 0);
		Wait(0.5f);
		Assert.Equal(lane, Runner.transform.position.x);
	}

	[Fact]
	public void TiltPicksTheLaneAndSwipesOnlyJump()
	{
		StartRun("Field", "Rookie");
		PlayerPrefs.SetString("ControlScheme", "tilt");
		// Once the scheme is tilt, an x acceleration of -0.5 puts the runner in the left lane, and
		// a later right swipe leaves it there.
		Input.acceleration = new Vector3(-0.5f, 0, 0);
		Wait(1);
		Assert.Equal(-1.5f, Runner.transform.position.x);
		Swipe(600, 682);
		Wait(0.5f);
		Assert.Equal(-1.5f, Runner.transform.position.x);
	}

	[Theory]
	[InlineData("", true)]
	[InlineData("Boost", false)]
	[InlineData("Recovery", false)]
	public void HoleCatchesAGroundedPlayerWithoutBoostOrInvincibility(string item, bool caught)
	{
		StartRun("Snow", "Rookie");
		TapSlot(item);
		// Snow has holes. With no item, the runner falls below 0 and the game over saves
		// YardsSnow, while a runner using Boost or Recovery is not caught.
		PlaceAhead(ObjectPools.Instance().GetHoles()[0], 5);
		Wait(1);
		// Clearing after a second keeps later obstacles from ending a run that survived the hole.
		ClearField();
		Wait(2);
		Assert.Equal(caught, Runner.transform.position.y < 0);
		Assert.Equal(caught, PlayerPrefs.HasKey("YardsSnow"));
	}

	[Theory]
	[InlineData(5)]
	[InlineData(100000)]
	public void GameOverAddsTheRunToTheSavedTotals(int best)
	{
		PlayerPrefs.SetInt("Coins", 40);
		PlayerPrefs.SetInt("PersonalBest", best);
		PlayerPrefs.SetInt("YardsSnow", 100);
		PlayerPrefs.SetInt("EnemiesJumpedTotal", 5);
		PlayerPrefs.SetInt("HolesJumpedTotal", 7);
		StartRun("Snow", "Rookie");
		Runner.ModifyMoney(100);
		PlaceAhead(Enemies[0], 5);
		// The first enemy and then the hole are jumped, each adding 1 to its saved total, and the
		// second enemy ends the run.
		Swipe(384, 900);
		Wait(1);
		PlaceAhead(ObjectPools.Instance().GetHoles()[0], 6);
		Swipe(384, 900);
		Wait(1);
		PlaceAhead(Enemies[1], 3);
		Wait(2);
		int yards = (int)Runner.transform.position.z;
		Assert.Equal(130, PlayerPrefs.GetInt("Coins"));
		// The best becomes the larger of the seeded value and the run's yards. The level's yards
		// are added to the seeded 100.
		Assert.Equal(System.Math.Max(best, yards), PlayerPrefs.GetInt("PersonalBest"));
		Assert.Equal(100 + yards, PlayerPrefs.GetInt("YardsSnow"));
		Assert.Equal(6, PlayerPrefs.GetInt("EnemiesJumpedTotal"));
		Assert.Equal(8, PlayerPrefs.GetInt("HolesJumpedTotal"));
	}

	[Theory]
	[InlineData("Recovery", 2.5f)]
	[InlineData("MegaBoost", 6)]
	public void AnInvincibleOrBoostedPlayerKillsTheEnemyAndTheKillIsSaved(string item, float end)
	{
		StartRun("Field", "Rookie");
		TapSlot(item);
		PlaceAhead(Enemies[0], 3);
		Wait(1);
		Assert.False(Runner.GetDead());
		ClearField();
		// Recovery has run out by 2.5 seconds and MegaBoost by 6, once the power-up label is
		// empty. The run then ends on the second enemy, and the earlier kill appears in the saved
		// total.
		Wait(end);
		Assert.Equal("", Text("Jumbotron/PowerupValue"));
		PlaceAhead(Enemies[1], 3);
		Wait(2);
		Assert.Equal(1, PlayerPrefs.GetInt("EnemiesKilledTotal"));
	}

	[Fact]
	public void TimerRunsTheGameAtHalfSpeedButNotPastAPauseOrTheRunnersFall()
	{
		StartRun("Field", "Rookie");
		TapSlot("Timer");
		Wait(2);
		// Two seconds into Timer, bullet time reads about 9.
		Assert.InRange(Runner.GetBulletTime(), 8.9f, 9.1f);
		Popups.Instance().Open("Popups/PopupRecovery");
		Wait(0.1f);
		// A popup opened during bullet time still pauses fully. After the popup closes, the death
		// sets timeScale back to 1 and clears the power-up label.
		Assert.Equal(0, Time.timeScale);
		Popups.Instance().Close("");
		PlaceAhead(Enemies[0], 3);
		Wait(1);
		Assert.True(Runner.GetDead());
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("", Text("Jumbotron/PowerupValue"));
	}

	[Fact]
	public void WingsBoughtInTheShopLiftTheJumpFromTheHud()
	{
		// The 700 coins buy exactly a slot for 500 and Wings for 200.
		PlayerPrefs.SetInt("Coins", 700);
		PlayerPrefs.SetInt("AchievementCoinsSpent500", 1);
		Open("Shop");
		Tap("OnClickProduct", "Slot_500_Slot 1");
		Tap("OnClickProduct", "Wings_200_Wings");
		StartRun("Field", "Rookie");
		Engine.Send(GameObject.Find("HeadsUpDisplay"), "OnClick", "Slot1");
		Swipe(384, 900);
		Wait(0.3f);
		Assert.True(Runner.transform.position.y > 2);
		// The jump clears a height of 2 within 0.3 seconds, and using the slot empties it.
		Assert.Equal("", PlayerPrefs.GetString("Slot_1"));
	}

	[Theory]
	[InlineData("Boost", "Boost")]
	[InlineData("MegaBoost", "Mega Boost")]
	[InlineData("Wings", "Wings")]
	[InlineData("Timer", "Timer")]
	[InlineData("Recovery", "Recovery")]
	public void HudSlotShowsItsPowerUpAndRefusesASecondOne(string item, string label)
	{
		StartRun("Field", "Rookie");
		TapSlot(item);
		Wait(1);
		Assert.Equal(label, Text("Jumbotron/Powerup"));
		// The timer bar's x scale lies between 0.1 and 0.95 while the power-up runs.
		Assert.InRange(GameObject.Find("HeadsUpDisplay/Timer").transform.localScale.x, 0.1f, 0.95f);
		TapSlot("Timer");
		// A second item is refused while one is running, so the slot keeps Timer.
		Assert.Equal("Timer", PlayerPrefs.GetString("Slot_1"));
	}

	[Fact]
	public void TornadoLiftsGR366OverAnEnemy()
	{
		StartRun("Field", "GR-366");
		Wait(2);
		// GR-366 rises above 2.5 within two seconds of the start, and the enemy placed under it
		// does not kill it.
		Assert.True(Runner.transform.position.y > 2.5f);
		PlaceAhead(Enemies[0], 3);
		Wait(1);
		Assert.False(Runner.GetDead());
	}

	[Theory]
	[InlineData("BtnUse", true, "Gameplay", "")]
	[InlineData("BtnClose", false, "Title", "Recovery")]
	public void DeathWithARecoveryItemOffersARevive(string button, bool revived, string level, string slot)
	{
		PlayerPrefs.SetInt("Slots", 1);
		// One slot holding Recovery makes the death open the recovery popup.
		PlayerPrefs.SetString("Slot_1", "Recovery");
		StartRun("Field", "Rookie");
		PlaceAhead(Enemies[0], 3);
		Wait(2);
		Assert.True(Printed("popup: PopupRecovery"));
		Tap(button);
		// BtnUse revives the runner and spends the item, so Home leaves the run in Gameplay.
		// BtnClose keeps the item, and Home then goes to Title.
		Assert.Equal(revived, !Runner.GetDead());
		Tap("BtnHome");
		Wait(0.1f);
		Assert.Equal(level, Level);
		Assert.Equal(slot, PlayerPrefs.GetString("Slot_1"));
	}

	[Fact]
	public void GarbageHidesAtOnceAndEmptiesItselfPastFiveHundred()
	{
		GameObject first = new GameObject("First");
		// Add is sent as a message with the object's name, and the object is hidden at once.
		Engine.Send(Garbage.Instance().gameObject, "Add", "First");
		Assert.False(first.activeSelf);
		// With 499 more, the bin holds 500 objects and keeps them after a frame. The 501st makes
		// it destroy them, so first then tests false.
		for(int i = 1; i < 500; i++) Garbage.Instance().Add(new GameObject("Thing"));
		Engine.Frame(0.02f);
		Assert.True(first);
		Garbage.Instance().Add(new GameObject("Last"));
		Engine.Frame(0.02f);
		Assert.False(first);
	}
}
