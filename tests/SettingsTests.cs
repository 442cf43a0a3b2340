/*
 * Checks the settings bar, the no-ads purchase and the hidden test mode through scripted calls and
 * the "show" dump. Test mode opens when the player name is set to CheatCode, which the TestMode
 * helper does after a fresh start. Each test then drives DebugManager callbacks and checks
 * GameManager, camera, zone and UI state. Reloading with saved data shows which settings persist,
 * and the reset test shows the saves being cleared.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

// Settings, no ads and the test mode, and the rules they rest on.
public class SettingsTests
{
	/// <summary>
	/// A code that differs by one character must open nothing (see WrongCheatCodeOpensNothing).
	/// </summary>
	const string CheatCode = "V00d00Debug2018";

	[Fact]
	public void SettingsToggleVibrationFollowGdprAndRestoreAsksTheStore()
	{
		Start.Game();
		// Vibration starts on.
		Assert.Contains("Vibration: ON", Start.Type("call SettingsBar.ShowSettings", "show"));
		// The restore call shows up in the dump as a restore request sent to the store.
		string screen = Start.Type("call SettingsBar.ToggleVibration", "call PurchaseManager.RestoreIap", "show");

		Assert.Contains("Vibration: OFF", screen);
		Assert.Contains("[VoodooSauce] RestorePurchases", screen);
		Assert.False(GameManager.instance.Vibrations);
		var settings = UIManager.Instance.references.SettingsBar.references;
		// The policy button stays usable and its image stays shown.
		Assert.True(settings.PolicyButton.interactable && settings.PolicyImage.enabled);
	}

	[Fact]
	public void VibrationIsRememberedAcrossStarts()
	{
		string data = Start.Game();
		Start.Type("call SettingsBar.ToggleVibration");

		// The reload shows that the off state was saved. Switching it back on is saved too, as the
		// second reload confirms.
		Start.Game(data: data);
		Assert.Contains("Vibration: OFF", Start.Type("call SettingsBar.ShowSettings", "show"));
		Assert.Contains("Vibration: ON", Start.Type("call SettingsBar.ToggleVibration", "show"));

		Start.Game(data: data);
		Assert.True(GameManager.instance.Vibrations);
	}

	[Fact]
	public void NoAdsPurchaseUnpaidSaysItFailedAndLeavesNoPremium()
	{
		Start.Game();
		Assert.DoesNotContain("NoAdsMessage", Start.Type("show"));

		// The store reports the purchase as not paid, so it fails, premium stays off and the
		// no-ads bar remains.
		string screen = Start.Type("call PurchaseManager.BuyNoAds", "show");

		Assert.Contains("Purchase io.voodoo.paper2.iap.noads: not paid", screen);
		Assert.Contains("NoAdsMessage: Purchase failed", screen);
		Assert.False(VoodooSauce.IsPremium());
		Assert.True(PurchaseManager.Instance.NoAdsBar.gameObject.activeInHierarchy);
	}

	[Fact]
	public void PremiumPlayerHasNoBar()
	{
		// The store pays (the test answers for it): the bar goes
		Start.Game();
		PurchaseManager.Instance.OnPurchaseComplete("io.voodoo.paper2.iap.noads");
		Assert.True(VoodooSauce.IsPremium());
		Assert.False(PurchaseManager.Instance.NoAdsBar.gameObject.activeInHierarchy);

		// Premium when the scene loads: no bar from the start
		Start.Game();
		// Premium is on before the reset reloads the scene, so the bar is hidden from the moment
		// the scene loads.
		VoodooSauce.EnablePremium();
		Start.Type("call DebugManager.CALLBACK_BUTTON_ResetGame", "wait 0.1");
		Assert.False(PurchaseManager.Instance.NoAdsBar.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TestModeOpensOnCheatCodeListsGroupsAndColoursAndRecoloursTheHuman()
	{
		Start.Game();
		// Test mode opens beside Home, and its fields show the current values.
		string screen = Start.Type("call UIManager.SetPlayerName " + CheatCode, "show");

		Assert.Contains("panels: Home, TestMode", screen);
		Assert.Contains("textColorPlayground: F5F5F5", screen);
		Assert.Contains("textCamSizeMin: 20", screen);
		Assert.Contains("abTestLabel: None", screen);
		var d = DebugManager.Instance.references;
		Assert.Equal(new[] { "None", "Maps", "Pokedex", "NewZoom" }, d.abTestDropDown.options.Take(4).Select(o => o.text));
		// The dropdown holds 12 groups in all, of which the first four are checked by name.
		Assert.Equal(12, d.abTestDropDown.options.Count);
		// One colour option per possible colour index.
		Assert.Equal(ColorManager.Instance.GetPossibleColorIndexes().Count, d.playerColorDropdown.options.Count);

		// Colour 4 recolours the home skin at once and the human's zone in the next game.
		Start.Type("call DebugManager.CALLBACK_EVENT_OnPlayerColorChanged 4");
		Color colour = ColorManager.Instance.GetColorForIndex(4);
		Assert.Equal(colour, UIManager.Instance.references.SkinContainer.GetComponentInChildren<MeshRenderer>().material.color);
		Start.Type("call GameManager.Play", "wait 0.5");
		Assert.Equal(4, ZoneManager.instance.GetPlayerByID(1).PlayerZone.IndexColor);
	}

	[Fact]
	public void WrongCheatCodeOpensNothing()
	{
		Start.Game();
		// A near-miss code followed by an empty name leaves test mode shut and premium off.
		string screen = Start.Type("call UIManager.SetPlayerName V00d00Debug2017", "call UIManager.EndEditPlayerName \"\"", "show");

		Assert.DoesNotContain("TestMode", screen);
		Assert.False(DebugManager.Instance.TestModeEnabled);
		Assert.False(VoodooSauce.IsPremium());
	}

	[Fact]
	public void PickingAnAbGroupSwitchesTheFeatures()
	{
		TestMode();
		// The dropdown and the callback both receive 3. NewZoom sets the cohort and makes Play
		// open at camera size 15.
		string screen = Start.Type("call abTestDropDown.set_value 3", "call DebugManager.CALLBACK_EVENT_OnABTestGroupChanged 3", "show");
		Assert.Contains("abTestLabel: NewZoom", screen);
		Assert.Equal("NewZoom", VoodooSauce.GetPlayerCohort());
		Assert.True(GameManager.instance.EnableNewZoom);
		Start.Type("call GameManager.Play");
		Assert.Equal(15, Camera.main.orthographicSize);

		// Group 11 turns coins on and NewZoom off, with a minimum camera size of 20.
		Start.Type("call DebugManager.CALLBACK_EVENT_OnABTestGroupChanged 11");
		Assert.True(GameManager.instance.EnableCoins);
		Assert.False(GameManager.instance.EnableNewZoom);
		Assert.Equal(20, GameManager.instance.CameraMinSize);

		// Group 0, the None entry, maps to cohort Control and turns coins off.
		Start.Type("call DebugManager.CALLBACK_EVENT_OnABTestGroupChanged 0");
		Assert.Equal("Control", VoodooSauce.GetPlayerCohort());
		Assert.False(GameManager.instance.EnableCoins);
	}

	[Fact]
	public void TestModeTogglesHideAndDisable()
	{
		TestMode();
		Start.Type("call DebugManager.CALLBACK_TOGGLE_ToggleDisableEnemies true", "call DebugManager.CALLBACK_TOGGLE_ToggleHideUI true",
			"call DebugManager.CALLBACK_TOGGLE_ToggleHidePlayer true", "call DebugManager.CALLBACK_TOGGLE_ToggleHidePseudos true",
			"call DebugManager.CALLBACK_TOGGLE_ToggleShowJoystick false", "call DebugManager.CALLBACK_TOGGLE_ToggleDesactiveCamVignette true");
		string screen = Start.Type("call GameManager.Play", "wait 2", "show");

		// With enemies disabled, only owner 1 is left.
		Assert.Equal(new[] { 1 }, ZoneManager.instance.Players.Select(p => p.OwnerID));
		// Hiding the UI drops the score, and hiding pseudos drops the name labels.
		Assert.DoesNotContain("GameScore", screen);
		Assert.DoesNotContain("PlayerName(Clone)", screen);
		Assert.False(ZoneManager.instance.GetPlayerByID(1).Skin.activeSelf);
		Assert.False(DebugManager.Instance.references.imageJoystick.gameObject.activeSelf);
		Assert.False(Camera.main.GetComponent<PostProcessingBehaviour>().profile.vignette.enabled);
	}

	[Fact]
	public void TestModeCrownToggles()
	{
		TestMode();
		Start.Type("wait 2", "call GameManager.Play", "wait 1", "call DebugManager.CALLBACK_TOGGLE_ToggleForceCrownOnPlayer true", "wait 0.1");
		Assert.Equal(new[] { 1 }, ZoneManager.instance.Players.Where(p => p.IsKing).Select(p => p.OwnerID));

		Start.Type("call DebugManager.CALLBACK_TOGGLE_ToggleDisableCrown true", "wait 0.1");
		Assert.DoesNotContain(ZoneManager.instance.Players, p => p.IsKing || p.Crown.activeSelf);
	}

	[Fact]
	public void TestModeFieldsChangeBackgroundPlaygroundAndCamera()
	{
		TestMode();
		// Each field is set and then its change callback applied, all before Play, so the new
		// colours and camera values are in place for the round.
		Start.Type("call textColorBackgroundTop.set_text 00FF00", "call DebugManager.CALLBACK_TEXT_OnColorBackgroundTopChange",
			"call textColorPlayground.set_text FF0000", "call DebugManager.CALLBACK_TEXT_OnColorPlaygroundChange",
			"call textCamOffsetZ.set_text -40", "call DebugManager.CALLBACK_TEXT_OnCamOffsetZChange",
			"call textCamSizeMin.set_text 10", "call DebugManager.CALLBACK_TEXT_OnCamSizeMinChange",
			"call GameManager.Play", "wait 0.5");

		Assert.Equal(new Color(0, 1, 0, 1), GameManager.instance.GetBackgroundColor("_ColorTop"));
		Assert.Equal(new Color(1, 0, 0, 1), Playground.Instance.Renderers[0].material.color);
		// Compared to three decimal places.
		Assert.Equal(-40, Camera.main.transform.position.z, 3);
		Assert.Equal(10, Camera.main.orthographicSize);
	}

	[Fact]
	public void ResetClearsTheSavesAndReloadsTheScene()
	{
		TestMode();
		// A setting and a cohort are changed so the reset has something to undo.
		Start.Type("call SettingsBar.ToggleVibration", "call DebugManager.CALLBACK_EVENT_OnABTestGroupChanged 11");
		// The old GameManager is kept to prove that the reload created a new one.
		var oldGame = GameManager.instance;

		string screen = Start.Type("call DebugManager.CALLBACK_BUTTON_ResetGame", "wait 1", "call SettingsBar.ShowSettings", "show");

		Assert.NotSame(oldGame, GameManager.instance);
		Assert.Contains("panels: Home", screen);
		Assert.DoesNotContain("TestMode", screen);
		Assert.Contains("NameField: Player", screen);
		Assert.Contains("Vibration: ON", screen);
		// The cohort key is gone from the saves.
		Assert.False(PlayerPrefs.HasKey("VoodooSauce_Cohort"));
		Assert.False(GameManager.instance.EnableCoins);
		Assert.Equal(GameManager.instance.NbPlayers - 1, ZoneManager.instance.GetNbPlayers());
	}

	/// <summary>
	/// Starts a fresh game and opens test mode by entering the code as the player name.
	/// </summary>
	static void TestMode()
	{
		Start.Game();
		Start.Type("call UIManager.SetPlayerName " + CheatCode);
	}
}
