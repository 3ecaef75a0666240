/*
 * Tests for the shop, trophy and achievement rewards and the scroll panes. Each test seeds
 * PlayerPrefs, opens or launches a scene through the GameTest helpers, drives it with taps, swipes
 * and waits, and then checks the prefs and the shown text. Product arguments have the form
 * name_cost_label, and some tests read the cost from the middle field. Row looks up a shop row by
 * that argument.
 */
using UnityEngine;
using Xunit;

// The shop, the trophies, the achievements and the scroll panes.
public class ShopTests : GameTest
{
	// A shop row, found by its buy button's argument.
	static Transform Row(string product)
	{
		// Only the direct children of ScrollPane are searched, and the first match wins. If
		// nothing matches it returns null, so a later Find on the result throws.
		foreach(Transform row in GameObject.Find("ScrollPane").transform)
			if(row.Find("BtnBuy").GetComponent<UIButton>().upArgument == product) return row;
		return null;
	}

	[Fact]
	public void ShopListsTheProductsAndTheCoins()
	{
		PlayerPrefs.SetInt("Coins", 1234);
		Open("Shop");
		// Eleven product rows in all.
		Assert.Equal(11, GameObject.Find("ScrollPane").transform.childCount);
		// Costs are shown with a thousands separator, so 1500 reads as "1,500".
		Assert.Equal("Cost: 1,500", Row("Slot_1500_Slot 2").Find("Cost").GetComponent<TextMesh>().text);
		Assert.Equal("Mega Boost", Row("MegaBoost_300_Mega Boost").Find("Label1").GetComponent<TextMesh>().text);
		Assert.Equal("1,234", Text("Coins"));
	}

	// Shop, trophy and achievement descriptions are wrapped at 42 characters under a bold heading.
	[Theory]
	[InlineData("Heading<br>Body", "<b>Heading</b>\n\nBody")]
	[InlineData("Heading<br>First line<br>then a second line that runs past the limit", "<b>Heading</b>\n\nFirst line\nthen a second line that runs\npast the limit")]
	public void DescriptionsKeepTheirHeadingAndEveryBreak(string description, string shown)
	{
		// In the second case the heading turns bold and is followed by a blank line. "First line"
		// keeps its own break, and the long line is split at a word boundary.
		Assert.Equal(shown, Text2.AddLineBreaks(description, 42));
	}

	[Theory]
	[InlineData(0, "", "Slot_500_Slot 1", "Slots\tint\t1")]
	[InlineData(2, "Boost", "Wings_200_Wings", "Slot_2\tstring\tWings")]
	[InlineData(0, "", "Character_2000_Rookie", "CharacterRookie\tint\t1")]
	public void BuyingTakesTheCoinsAndKeepsTheProduct(int slots, string slot1, string product, string kept)
	{
		PlayerPrefs.SetInt("Coins", 3000);
		PlayerPrefs.SetInt("Slots", slots);
		PlayerPrefs.SetString("Slot_1", slot1);
		// Marking the 500-spent achievement as earned stops it paying a reward here, so the
		// balance is exactly 3000 minus the cost.
		PlayerPrefs.SetInt("AchievementCoinsSpent500", 1);
		Open("Shop");
		Tap("OnClickProduct", product);
		Wait(1);
		// For example, "Wings_200_Wings" gives a cost of 200.
		int cost = int.Parse(product.Split('_')[1]);
		// Prefs entries take the form key, type and value, separated by tabs. With two slots and
		// Slot_1 holding Boost, Wings goes into Slot_2.
		Assert.Contains(kept, Engine.Prefs());
		Assert.Equal(3000 - cost, PlayerPrefs.GetInt("Coins"));
		// CoinsSpent builds up from nothing, so after one purchase it equals the cost.
		Assert.Equal(cost, PlayerPrefs.GetInt("CoinsSpent"));
		Assert.Equal(Math2.GetIntFormatted(3000 - cost), Text("Coins"));
	}

	[Theory]
	[InlineData(50, 1, "", "Boost_100_Boost", false)]
	[InlineData(9000, 3, "", "Slot_3000_Slot 3", false)]
	[InlineData(9000, 1, "Boost", "Timer_150_Timer", false)]
	[InlineData(9000, 1, "", "Timer_150_Timer", true)]
	[InlineData(9000, 1, "Boost", "Character_2000_Rookie", true)]
	public void ATapOnATurnedOffBuyButtonIsRefusedWhenUnaffordableOrWithoutASlot(int coins, int slots, string slot1, string product, bool offered)
	{
		// The refused cases are: 50 coins against a cost of 100, a third slot when three are
		// already owned, and a timer when the only slot holds Boost. Characters need no slot, so
		// Rookie is offered even with the slot full.
		PlayerPrefs.SetInt("Coins", coins);
		PlayerPrefs.SetInt("Slots", slots);
		PlayerPrefs.SetString("Slot_1", slot1);
		Open("Shop");
		string before = string.Join("\n", Engine.Prefs());
		Assert.Equal(offered, Row(product).Find("BtnBuy").collider.enabled);
		Tap("OnClickProduct", product);
		// The prefs stay unchanged exactly when the button was turned off.
		Assert.Equal(!offered, before == string.Join("\n", Engine.Prefs()));
	}

	[Fact]
	public void AnOwnedCharacterIsSelectedInsteadOfBought()
	{
		PlayerPrefs.SetInt("CharacterRookie", 1);
		Open("Shop");
		Transform rookie = Row("Character_2000_Rookie");
		// An owned character hides its buy button and enables its select button instead.
		Assert.False(rookie.Find("BtnBuy").renderer.enabled);
		Assert.True(rookie.Find("BtnSelect").collider.enabled);
		// Linebacker is not owned, so tapping it leaves Player empty.
		Tap("OnClickCharacter", "Linebacker");
		Assert.Equal("", PlayerPrefs.GetString("Player"));
		Tap("OnClickCharacter", "Rookie");
		Assert.Equal("Rookie", PlayerPrefs.GetString("Player"));
		// A texture offset of 0.5 marks the selected character. GR-366, the free one, stays at 0.
		Assert.Equal(0.5f, rookie.Find("BtnSelect").renderer.material.mainTextureOffset.x);
		Assert.Equal(0f, Row("Character_0_GR-366").Find("BtnSelect").renderer.material.mainTextureOffset.x);
	}

	[Fact]
	public void SpendingPastTheGoalPaysOnceAndShowsTheTrophy()
	{
		PlayerPrefs.SetInt("Coins", 2000);
		Open("Shop");
		Tap("OnClickProduct", "Slot_500_Slot 1");
		// The balance is 2000 minus 500 for the slot plus the 100 reward from the first spending
		// goal.
		Assert.Equal(1600, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("AchievementCoinsSpent500"));
		Assert.True(Printed("popup: PopupAchievementEarned"));
		Assert.Equal("Big Spender", Text("PopupAchievementEarned(Clone)/Label1"));
		Tap("BtnClose");
		Assert.Null(Popup);
		// The goal is already flagged, so this second purchase brings no popup and no reward: 1600
		// minus 100 leaves 1500.
		Tap("OnClickProduct", "Boost_100_Boost");
		Wait(1);
		Assert.Null(Popup);
		Assert.Equal("1,500", Text("Coins"));
	}

	[Fact]
	public void RedeemCodePopupOpensAndCloses()
	{
		Open("Shop");
		Tap("OnClickBtnRedeemCode", null);
		Assert.True(Printed("popup: PopupRedeemCode"));
		Popups.Instance().Close(string.Empty);
		Engine.Frame(0.02f);
		Assert.Null(Popup);
		// After the popup closes, the time scale must be back at 1.
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TrophiesListTheAchievementsAndTheTotals()
	{
		PlayerPrefs.SetInt("AchievementCoinsSpent500", 1);
		PlayerPrefs.SetInt("Yards", 12345);
		PlayerPrefs.SetInt("YardsNewYork", 678);
		PlayerPrefs.SetInt("CoinsSpent", 2600);
		Open("Trophies");
		Transform rows = GameObject.Find("ScrollPane").transform;
		// Sixteen rows. Row 8 is the earned spending goal, so its icon offset is 0.5, while row 0
		// is unearned and stays at 0.
		Assert.Equal(16, rows.childCount);
		Assert.Equal("Big Spender", rows.GetChild(8).Find("Label1").GetComponent<TextMesh>().text);
		Assert.Equal("Reward: 500 coins", rows.GetChild(12).Find("Reward").GetComponent<TextMesh>().text);
		Assert.Equal(0.5f, rows.GetChild(8).Find("Icon").renderer.material.mainTextureOffset.x);
		Assert.Equal(0f, rows.GetChild(0).Find("Icon").renderer.material.mainTextureOffset.x);
		// The Coins label on this screen shows the total spent, not the balance.
		Assert.Equal(new[] { "12,345", "678", "2,600" }, new[] { Text("Yards"), Text("YardsNewYork"), Text("Coins") });
	}

	[Fact]
	public void GameOverPastAYardsGoalPaysAndShowsOnTheJumbotron()
	{
		// This leaves the total one yard short of the 5000 goal, which game over after two seconds
		// of play is expected to cross.
		PlayerPrefs.SetInt("Yards", 4999);
		Launch("Gameplay");
		Wait(2);
		int money = Scene.GetComponent<Gameplay>().player.GetMoney();
		Engine.Send(Scene, "OnGameOver", null);
		Assert.Equal(1, PlayerPrefs.GetInt("AchievementYardsTotal5000"));
		// Coins are the run's money plus the 250 reward.
		Assert.Equal(money + 250, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, Achievements.Instance().GetAmountInQueue());
		Assert.Equal("achievement", Text("Jumbotron/Special"));
	}

	[Theory]
	[InlineData("CheckYardsInOneRun", "500", "YardsInOneRun500", 0, 100, 1, true)]
	[InlineData("CheckYardsTotal", "5000", "YardsTotal5000", 0, 250, 1, true)]
	[InlineData("CheckEnemiesJumpedTotal", "100", "EnemiesJumpedTotal100", 0, 200, 1, true)]
	[InlineData("CheckEnemiesKilledTotal", "50", "EnemiesKilledTotal50", 0, 200, 1, true)]
	[InlineData("CheckHolesJumpedTotal", "50", "HolesJumpedTotal50", 0, 200, 1, true)]
	[InlineData("CheckCoinsSpent", "500", "CoinsSpent500", 0, 100, 1, false)]
	[InlineData("CheckGlobalScore", "100", "GlobalScore100", 0, 500, 0, false)]
	[InlineData("CheckContest", null, "Contest1", 99999950, 49, 0, false)]
	public void EachCheckPaysOnceUpToTheCoinCap(string check, string value, string goal, int coins, int paid, int queued, bool shown)
	{
		PlayerPrefs.SetInt("Coins", coins);
		Launch("Gameplay");
		// Each check is sent twice, so coins must rise only once.
		Engine.Send(Achievements.Instance().gameObject, check, value);
		Engine.Send(Achievements.Instance().gameObject, check, value);
		// In the contest case, 99999950 plus 49 reaches 99999999, so the reward is cut to what the
		// cap allows.
		Assert.Equal(coins + paid, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement" + goal));
		// The global score and contest goals queue nothing and leave the Jumbotron blank.
		Assert.Equal(queued, Achievements.Instance().GetAmountInQueue());
		Assert.Equal(shown ? "achievement" : string.Empty, Text("Jumbotron/Special"));
	}

	// The list set to 2000 units in its 767 high window, so that it has room to scroll.
	static Transform TallList(string scene)
	{
		Open(scene);
		UIScrollPane pane = GameObject.Find("ScrollPane").GetComponent<UIScrollPane>();
		// The most the pane can scroll is 2000 minus 767, which is 1233. That is the rest value
		// the tests expect at the far end.
		pane.InitSmooth(Camera.main, UIScrollPane.Axis.Vertical, new Vector2(0, 767), new Vector2(0, 2000));
		return pane.transform;
	}

	static void Swipe(Transform pane, Vector2 from, Vector2 to, int frames)
	{
		Engine.Press(from.x, from.y, pane.gameObject);
		Engine.Drag(to.x, to.y, frames);
		Engine.Release();
		// One more 0.02 s frame after the release lets the pane react to it.
		Engine.Frame(0.02f);
	}

	[Fact]
	public void AListFollowsTheFingerAndAFlickCarriesOn()
	{
		Transform pane = TallList("Shop");
		float top = pane.position.y;
		Engine.Press(384, 300, pane.gameObject);
		Engine.Drag(384, 600, 10);
		// A 300-pixel drag moves the list by between 200 and 300 units.
		Assert.InRange(pane.position.y, top + 200, top + 300);
		Engine.Release();
		float released = pane.position.y;
		Wait(3);
		// The flick carries the list at least 100 units further but never past the 1233 limit.
		Assert.InRange(pane.position.y, released + 100, top + 1233);
	}

	[Theory]
	[InlineData("Shop", -600, 0, false, true)]
	[InlineData("Shop", 3000, 1233, true, false)]
	[InlineData("Trophies", 3000, 1233, true, false)]
	public void AListSpringsBackAtItsEndsAndShowsItsArrows(string scene, float drag, float rest, bool above, bool below)
	{
		Transform pane = TallList(scene);
		float top = pane.position.y;
		// Dragging 600 up from the top springs back to 0. Dragging 3000 down rests at 1233, where
		// only the Above arrow stays lit.
		Swipe(pane, new Vector2(384, 682), new Vector2(384, 682 + drag), 10);
		Wait(3);
		Assert.Equal(top + rest, pane.position.y, 1);
		Transform arrows = GameObject.Find("ScrollPaneAccessories").transform;
		Assert.Equal(above, arrows.Find("Above").gameObject.activeSelf);
		Assert.Equal(below, arrows.Find("Below").gameObject.activeSelf);
	}

	[Fact]
	public void InstructionPagesTurnOneAFlickOnceTheScreenIsIn()
	{
		Launch("Instructions");
		UIScrollPane pane = GameObject.Find("ScrollPane").GetComponent<UIScrollPane>();
		// This first swipe comes while the screen is still coming in, so it is ignored.
		Swipe(pane.transform, new Vector2(500, 682), new Vector2(200, 682), 5);
		Wait(1.5f);
		Assert.Equal(0, pane.GetChildIndex());
		Swipe(pane.transform, new Vector2(500, 682), new Vector2(200, 682), 5);
		// After the wait, each flick turns exactly one page. The third swipe leaves the index at
		// 1, and a swipe the other way returns it to 0.
		Assert.Equal(1, pane.GetChildIndex());
		Swipe(pane.transform, new Vector2(500, 682), new Vector2(200, 682), 5);
		Assert.Equal(1, pane.GetChildIndex());
		Swipe(pane.transform, new Vector2(200, 682), new Vector2(500, 682), 5);
		Assert.Equal(0, pane.GetChildIndex());
	}
}
