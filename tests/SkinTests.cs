/*
 * Checks skins and achievements: choosing and buying skins in the carousel, locked skins,
 * achievement counters, unlock notifications, pop-ups queued at home, coin rewards, the demo
 * panels and skin help. The carousel is steered by "drag" lines built from a skin's list index.
 * The "show" dump ends with a save line (coins, best, skin, unlocked) that the tests match.
 * Reloading with saved data checks which progress persists.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Skins, achievements, coins, the asset demo and skin help.
public class SkinTests
{
	// After GameManager.Play: the human leaves its zone, turns back and crosses its own trail.
	static readonly string[] DieOnOwnTrail = { "wait 1.2", "stick 0 1", "wait 1", "stick 1 0", "wait 0.5",
		"stick 0 -1", "wait 0.5", "stick -1 0", "wait 2.5" };
	/// <summary>
	/// The third demo trigger completes the demo achievement and unlocks DEMO; two triggers are not
	/// enough.
	/// </summary>
	static readonly string[] TriggerDemoThrice = { "call DemoManager.TriggerAchievement",
		"call DemoManager.TriggerAchievement", "call DemoManager.TriggerAchievement" };

	static string Show(params string[] lines)
	{
		return Start.Type(lines.Concat(new[] { "show" }).ToArray());
	}

	/// <summary>
	/// One slot is 330 units and dragging left moves right, so index 2 gives "drag -660". An
	/// unknown id makes FindIndex return −1, giving "drag 330".
	/// </summary>
	static string Drag(string skinId)
	{
		int index = InventoryManager.instance.GetSkinList().FindIndex(s => s.id == skinId);
		return "drag " + (-330 * index);
	}

	/// <summary>
	/// Names of the skins shown in the camera skin container, where the pop-ups display their
	/// model.
	/// </summary>
	static string[] PopUpSkins()
	{
		return UIManager.Instance.references.CameraSkinContainer.GetComponentsInChildren<Skin>()
			.Select(s => s.name).ToArray();
	}

	[Fact]
	public void SelectedSkinShowsOnHomeAndColoursTheNextGame()
	{
		Start.Game();
		// DEMO is unlocked first so that it can be selected, and only the current CUBE model
		// rotates.
		Start.Type(TriggerDemoThrice);
		Start.Type("call BasicPopUp.Close", "call UIManager.ShowSkins", "wait 1");
		Assert.Equal(new[] { "Skin_CUBE(Clone)" }, UIManager.Instance.references.CameraSkinContainer
			.GetComponentsInChildren<Rotate>().Select(r => r.name).ToArray());

		string screen = Show(Drag("DEMO"), "wait 1", "call SkinCarousel.Select", "wait 1");
		Assert.Contains("panels: Home\n", screen);
		Assert.Contains("skin DEMO,", screen);
		Assert.Equal("Skin_DEMO(Clone)", UIManager.Instance.references.SkinContainer.GetComponentInChildren<Skin>().name);

		// In the next game, the human's zone, trail and name label take the skin's three colours.
		Start.Type("call GameManager.Play", "wait 1");
		var demo = InventoryManager.instance.GetSkin("DEMO").skinGo.GetComponent<Skin>();
		var human = ZoneManager.instance.GetPlayerByID(1);
		Assert.Equal(demo.ZoneColor, human.PlayerZone.Color);
		Assert.Equal(demo.TrailColor, human.LineRenderer.startColor);
		Assert.Equal(demo.ScoreColor, human.PlayerNameGameObject.GetComponent<TMPro.TextMeshPro>().color);
	}

	[Fact]
	public void LockedSkinIsDarkShowsItsAchievementAndCannotBeSelected()
	{
		Start.Game();
		string screen = Show("call UIManager.ShowSkins", "wait 1", Drag("NINJA"), "wait 1");
		Assert.Contains("AchievementDescription: Kill 3 players in one game", screen);
		Assert.Contains("CompletionValue: 0", screen);
		var ninja = UIManager.Instance.references.CameraSkinContainer.GetComponentsInChildren<Skin>()
			.Single(s => s.name == "Skin_NINJA(Clone)");
		// A locked skin is drawn with the shared locked material.
		Assert.Same(UIManager.Instance.references.LockedSkinMaterial, ninja.Renderers[0].sharedMaterial);

		// Selecting a locked skin keeps CUBE.
		screen = Show("call SkinCarousel.Select", "wait 1");
		Assert.Contains("skin CUBE, unlocked CUBE\n", screen);
	}

	[Fact]
	public void GameCountsAchievementsNotifiesUnlocksThenQueuesPopUpsAtHome()
	{
		Start.Game();
		Assert.Contains("ReviveOffer", Show(new[] { "call GameManager.Play" }.Concat(DieOnOwnTrail).ToArray()));
		var human = ZoneManager.instance.GetPlayerByID(1);
		var achievements = AchievementManager.instance;
		// The counter is the percent times 100, floored, so 1.234% gives 123.
		Assert.Equal(Mathf.FloorToInt(human.ZonePercent * 100), achievements.GetData(AchievementKeys.GameScore));
		Assert.Equal(achievements.GetData(AchievementKeys.GameScore), achievements.GetData(AchievementKeys.PacificScore));
		// Reviving completes the revive achievement, shows a notification and unlocks PHOENIX.
		string screen = Show("call GameManager.ShowRewardedVideo", "wait 0.5");
		Assert.Contains("UnlockNotification", screen);
		Assert.Contains("NotificationDescription: Revive 1 time", screen);
		Assert.Equal(1, achievements.GetData(AchievementKeys.Revive));
		Assert.True(InventoryManager.instance.HasSkin("PHOENIX"));

		Start.Type(TriggerDemoThrice);
		Assert.Contains("NotificationDescription: Trigger the demo achievement", Show("wait 3"));
		// Back home, the pop-ups queue up: PHOENIX first, then DEMO once the first is closed.
		Start.Type("call UIManager.ReturnHome", "wait 1");
		Assert.Equal(new[] { "Skin_PHOENIX(Clone)" }, PopUpSkins());
		Assert.Contains("panels: Home, UnlockPopUp\n", Show("call BasicPopUp.Close", "wait 1"));
		Assert.Equal(new[] { "Skin_DEMO(Clone)" }, PopUpSkins());
		Assert.Contains("panels: Home\n", Show("call BasicPopUp.Close", "wait 1"));
	}

	[Fact]
	public void AchievementIsValidatedOnceAndKeptAcrossStarts()
	{
		string data = Start.Game();
		// Two triggers are saved, and after the reload one more completes the achievement, so the
		// progress was kept.
		Start.Type(TriggerDemoThrice.Take(2).ToArray());
		Start.Game(data: data);
		Assert.Contains("panels: Home, UnlockPopUp\n", Show(TriggerDemoThrice.Take(1).ToArray()));
		Start.Type("call BasicPopUp.Close");

		Start.Game(data: data);
		// After another reload, three triggers raise no pop-up: the achievement counts once and
		// DEMO stays unlocked.
		string screen = Show(TriggerDemoThrice);
		Assert.Contains("panels: Home\n", screen);
		Assert.Contains("unlocked CUBE DEMO\n", screen);
	}

	[Fact]
	public void GameOverPaysCoinsForScoreAndKillsCountedOnHome()
	{
		Start.Game(cohort: "Coins");
		Start.Type(new[] { "call GameManager.Play" }.Concat(DieOnOwnTrail).ToArray());
		string screen = Show("call GameManager.DismissRewardedVideo", "wait 2");
		Assert.Contains("panels: GameOver", screen);
		// The score pays 10 coins, kills pay 0, and the total is added to the coins shown at home.
		Assert.Contains("CoinsRewardScore: 10", screen);
		Assert.Contains("CoinsRewardKill: 0", screen);
		Assert.Contains("CoinsRewardTotal: 10", screen);
		screen = Show("call UIManager.ReturnHome", "wait 1");
		Assert.Contains("Coins: 10", screen);
		Assert.Equal(10, GameManager.instance.Coins);
	}

	[Fact]
	public void PurchaseBuysASkinWithCoinsEnoughAndRefusesOtherwise()
	{
		string data = Start.Game(cohort: "Coins");
		// Coins written to the saves before the reload start the game with 120.
		PlayerPrefs.SetInt("COINS", 120);
		Start.Game(cohort: "Coins", data: data);
		string screen = Show("call UIManager.ShowSkins", "wait 1", Drag("STAR"), "wait 1",
			"call SkinCarousel.PurchaseSkin", "wait 1");
		// STAR costs 150, more than 120, so the purchase is refused and the coins are unchanged.
		Assert.Contains("SkinDisabledPrice: 150", screen);
		Assert.Contains("coins 120, best 0.00%, skin CUBE, unlocked CUBE\n", screen);

		// One slot back is NINJA. Buying it leaves 20, so it costs 120 − 20 = 100.
		screen = Show("drag 330", "wait 1", "call SkinCarousel.PurchaseSkin", "call SkinCarousel.Select", "wait 1");
		Assert.Contains("Coins: 20", screen);
		Assert.Contains("skin NINJA, unlocked CUBE NINJA\n", screen);
	}

	[Fact]
	public void DemoTriggerUnlocksItsSkinAndSwitchesDemoPanels()
	{
		Start.Game();
		string screen = Show(TriggerDemoThrice.Take(2).ToArray());
		Assert.False(InventoryManager.instance.HasSkin("DEMO"));
		screen = Show(TriggerDemoThrice.Take(1).ToArray());
		Assert.Contains("panels: Home, UnlockPopUp\n", screen);
		Assert.True(InventoryManager.instance.HasSkin("DEMO"));

		var demo = Host.FindActive<DemoManager>();
		// The landscape UI replaces the menu, and the portrait UI can then take its place.
		Start.Type("call DemoManager.ShowLandscapeUI true");
		Assert.True(demo.landscapeUI.activeSelf);
		Assert.False(demo.menuContainer.activeSelf);
		Start.Type("call DemoManager.ShowLandscapeUI false", "call DemoManager.ShowPortraitUI true");
		Assert.False(demo.landscapeUI.activeSelf);
		Assert.True(demo.portraitUI.activeSelf);
	}

	[Fact]
	public void SkinHelpSlidesInAndOut()
	{
		Start.Game();
		var help = InventoryManager.instance.SkinHelpPopUp.GetComponent<RectTransform>();
		Assert.Contains("panels: Home, HelpPopUp\n", Show("call InventoryManager.SkinHelp NINJA", "wait 0.5"));
		// After 0.5 s the pop-up has reached its end height, to one decimal place.
		Assert.Equal(InventoryManager.instance.SkinHelpEndPosition.y, help.anchoredPosition.y, 1);
		Assert.Contains("Skin_NINJA(Clone)", PopUpSkins());
		// Hiding it slides it away and leaves Home alone.
		Assert.Contains("panels: Home\n", Show("call InventoryManager.HideHelpPopUp", "wait 0.5"));
	}
}
