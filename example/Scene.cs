// The scene that the Unity editor would hold, built by hand: managers, cameras, UI, prefabs and
// assets. Art is blank placeholders. Built under an inactive root, wired, then switched on.
using System;
using System.Collections.Generic;
using CnControls;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

public static class Scene
{
	public const string Name = "Game";

	/// <summary>
	/// _prefabs is the inactive holder, outside the scene root, under which every template, skin
	/// model and achievement is created. It is never switched on, so objects there stay inactive
	/// and serve only as originals.
	/// </summary>
	static Transform _prefabs;
	static Transform _assets;

	public static void Build()
	{
		var root = new GameObject("Scene");
		root.SetActive(false);
		var prefabHolder = new GameObject("Prefabs");
		// The prefab holder is not parented to the root, so switching the root on at the end does
		// not activate it.
		prefabHolder.SetActive(false);
		_prefabs = prefabHolder.transform;
		_assets = Obj("Assets", _prefabs).transform;
		var r = root.transform;

		// Managers; GameManager first, FeatureManager right after it (their Awake order matters)
		var game = Add<GameManager>("GameManager", r);
		// FeatureManager is added right after GameManager. Each manager gets its own GameObject
		// under the root, named after its type, which also lets Program's call command find it by
		// object name.
		Add<FeatureManager>("FeatureManager", r);
		var ui = Add<UIManager>("UIManager", r);
		var zones = Add<ZoneManager>("ZoneManager", r);
		Add<ColorManager>("ColorManager", r);
		Add<NameManager>("NameManager", r);
		var inventory = Add<InventoryManager>("InventoryManager", r);
		var achievements = Add<AchievementManager>("AchievementManager", r);
		var levels = Add<LevelManager>("LevelManager", r);
		var pools = Add<PoolManager>("PoolManager", r);
		var purchase = Add<PurchaseManager>("PurchaseManager", r);
		var debug = Add<DebugManager>("DebugManager", r);
		var demo = Add<DemoManager>("DemoManager", r);
		Add<AstarPath>("AstarPath", r);

		// World
		var background = Add<MeshRenderer>("Background", r);
		// The background material gets three gradient colours through shader properties, from a
		// pale top down to a deeper blue bottom.
		background.material = Mat(Color.white);
		background.material.SetColor("_ColorTop", new Color(0.95f, 0.95f, 1f));
		background.material.SetColor("_ColorMid", new Color(0.85f, 0.9f, 1f));
		background.material.SetColor("_ColorBot", new Color(0.75f, 0.85f, 1f));
		background.transform.localScale = Vector3.one * 4.5f;
		// At z = 10 the background sits behind the playground at the origin, as seen from cameras
		// placed at negative z.
		background.transform.position = new Vector3(0, 0, 10);
		game.Background = background.transform;

		var playground = Add<Playground>("Playground", r);
		// The playground draws with a renderer on its own object plus a shadow renderer on a
		// child. Its two colours are kept apart from the renderer lists.
		var ground = playground.gameObject.AddComponent<MeshRenderer>();
		ground.material = Mat(Color.white);
		var groundShadow = Add<MeshRenderer>("PlaygroundShadow", playground.transform);
		groundShadow.material = Mat(Color.gray);
		playground.Color = new Color(0.96f, 0.96f, 0.96f);
		playground.ShadowColor = new Color(0.8f, 0.8f, 0.85f);
		playground.Renderers = new Renderer[] { ground };
		playground.ShadowRenderers = new Renderer[] { groundShadow };

		var cam = Add<Camera>("Main Camera", r);
		// The "MainCamera" tag is what Camera.main looks up.
		cam.tag = "MainCamera";
		cam.orthographic = true;
		cam.orthographicSize = 20;
		var follow = cam.gameObject.AddComponent<FollowTarget>();
		follow.references.offset = new Vector3(0, 0, -50);
		// The camera starts at the follow offset, 50 units toward negative z, where it would sit
		// over a target at the origin.
		cam.transform.position = follow.references.offset;
		cam.gameObject.AddComponent<PostProcessingBehaviour>().profile = Asset<PostProcessingProfile>("CameraProfile");

		var homeCamera = Add<Camera>("HomeCamera", r).gameObject;
		var gameCamera = Add<Camera>("GameCamera", r).gameObject;
		var gameOverCamera = Add<Camera>("GameOverCamera", r);
		gameOverCamera.orthographic = true;
		// Moving the game-over camera to x 500 puts it well away from the playground at the
		// origin.
		gameOverCamera.transform.position = new Vector3(500, 0, -50);
		var skinCamera = Add<Camera>("SkinCamera", r);
		skinCamera.orthographic = true;
		// An orthographic size of 5 gives the skin camera a view 10 units tall for the skin
		// carousel.
		skinCamera.orthographicSize = 5;
		skinCamera.transform.position = new Vector3(0, 0, -10);
		var homeLight = Obj("HomeLight", r);
		var gameLight = Obj("GameLight", r);
		var skinContainer = Obj("SkinContainer", r);
		var cameraSkinContainer = Obj("CameraSkinContainer", r);

		// Prefabs
		zones.ZonePrefab = ZonePrefab();
		// The zone and player templates are kept by ZoneManager, and each pool gets a template to
		// copy. All templates live under the inactive prefab holder.
		zones.PlayerPrefab = PlayerPrefab();
		pools.TrailPool = Pool("TrailPool", pools.transform, TrailPrefab());
		pools.TrailMaskPool = Pool("TrailMaskPool", pools.transform, Add<MeshRenderer>("TrailMask", _prefabs).gameObject);
		var fx = Add<ParticleSystem>("DestroyFX", _prefabs);
		// The destroy effect template is a particle system with a renderer and an AutoDesactive
		// component.
		fx.gameObject.AddComponent<ParticleSystemRenderer>();
		fx.gameObject.AddComponent<AutoDesactive>();
		pools.DestroyFXPool = Pool("DestroyFXPool", pools.transform, fx.gameObject);

		// Assets: skins, the achievements that unlock them, levels
		inventory.SkinParameter = ScriptableObject.CreateInstance<SkinParameter>();
		// Eight skins are defined. CUBE is the only default and costs 0, and the others cost 100
		// to 400 in steps of 50.
		inventory.SkinParameter.skins = new SkinParameter.Skin[]
		{
			SkinAsset("CUBE", true, 0, Color.white),
			SkinAsset("NINJA", false, 100, new Color(0.2f, 0.2f, 0.2f)),
			SkinAsset("STAR", false, 150, new Color(1f, 0.8f, 0f)),
			SkinAsset("DOVE", false, 200, new Color(0.9f, 0.9f, 1f)),
			SkinAsset("RUNNER", false, 250, new Color(0.3f, 0.8f, 0.3f)),
			SkinAsset("KING", false, 300, new Color(0.6f, 0.2f, 0.8f)),
			SkinAsset("PHOENIX", false, 350, new Color(1f, 0.4f, 0.1f)),
			SkinAsset("DEMO", false, 400, new Color(0.1f, 0.6f, 0.9f)),
		};
		// There is one achievement for each skin except CUBE, seven in all. Each is tied to a skin
		// id and an AchievementKeys value. "{X}" in a description is left as written.
		achievements.references.achievementPrefabs = new List<Achievement>
		{
			AchievementAsset<KillAchievement>("NINJA", "Kill {X} players in one game", 3, AchievementKeys.Kill),
			AchievementAsset<GameScoreAchievement>("STAR", "Reach {X} (10%) in one game", 1000, AchievementKeys.GameScore),
			AchievementAsset<PacificScoreAchievement>("DOVE", "Reach {X} (5%) without a kill", 500, AchievementKeys.PacificScore),
			AchievementAsset<SecondsOutsideZoneAchievement>("RUNNER", "Stay {X} seconds outside your zone", 10, AchievementKeys.SecondsOutsideZone),
			AchievementAsset<KingslayerAchievement>("KING", "Kill the king", 1, AchievementKeys.Kingslayer),
			AchievementAsset<ReviveAchievement>("PHOENIX", "Revive {X} time", 1, AchievementKeys.Revive),
			AchievementAsset<ExampleAchievement>("DEMO", "Trigger the demo achievement {X} times", 3, AchievementKeys.Example),
		};
		// There are three levels with orders 0 to 2, 8, 10 and 12 players, and playground scales
		// 1, 1.5 and 2.
		levels.references.Levels = new List<LevelData>
		{
			LevelAsset(0, 8, 1f), LevelAsset(1, 10, 1.5f), LevelAsset(2, 12, 2f),
		};

		// UI
		var canvas = Add<Canvas>("Canvas", r);
		// The canvas object gets a RectTransform so the UI objects built under it have a rect
		// parent.
		canvas.gameObject.AddComponent<RectTransform>();
		var c = canvas.transform;
		var refs = ui.references;
		refs.Canvas = canvas;
		refs.HomeCamera = homeCamera;
		refs.GameCamera = gameCamera;
		refs.GameOverCamera = gameOverCamera.gameObject;
		refs.HomeLight = homeLight;
		refs.GameLight = gameLight;
		refs.HomeSpotLight = Add<Light>("HomeSpotLight", r);
		refs.SkinSpotLight = Add<Light>("SkinSpotLight", r);
		refs.SkinContainer = skinContainer;
		refs.CameraSkinContainer = cameraSkinContainer;
		refs.BackgroundPlane = background;
		// Black material stored for skins that are still locked.
		refs.LockedSkinMaterial = Mat(Color.black);

		// Home
		var home = UI("Home", c);
		// The panel objects below are named Home, SkinMenu, Game, ReviveOffer, GameOver,
		// LevelList, MapUnlock and Pokedex, the names Program.Show looks for. Renaming one hides
		// it from that report.
		refs.Home = home;
		refs.BestContainer = UI("BestContainer", home.transform).GetComponent<RectTransform>();
		refs.BestBar = Img("BestBar", refs.BestContainer);
		refs.BestBar.gameObject.AddComponent<Shadow>();
		refs.BestBarShadow = Img("BestBarShadow", refs.BestContainer);
		refs.BestScoreText = Label("BestScore", refs.BestContainer);
		refs.NameField = Add<InputField>("NameField", home.transform);
		refs.NameField.gameObject.AddComponent<RectTransform>();
		refs.PlayButton = Add<Button>("PlayButton", home.transform);
		refs.PlayButtonImage = refs.PlayButton.gameObject.AddComponent<Image>();
		refs.PlayButtonShadow = Img("PlayButtonShadow", home.transform);
		refs.PlayIcon = Img("PlayIcon", refs.PlayButton.transform);
		// The button's own image, its shadow and its icon are grouped so they can be handled
		// together.
		refs.PlayButtonImages = new Image[] { refs.PlayButtonImage, refs.PlayButtonShadow, refs.PlayIcon };
		refs.Logo = UI("Logo", home.transform);
		refs.LogoBackground = UI("LogoBackground", home.transform).GetComponent<RectTransform>();
		refs.LeftElements = UI("LeftElements", home.transform);
		refs.RightElements = UI("RightElements", home.transform);
		refs.BottomElements = UI("BottomElements", home.transform);
		refs.SkinButton = UI("SkinButton", refs.BottomElements.transform);
		refs.CoinsCounterContainer = UI("CoinsCounterContainer", home.transform);
		refs.CoinsCounter = Label("Coins", refs.CoinsCounterContainer.transform);
		refs.MapIcon = Img("MapIcon", home.transform);
		refs.MapsBtn = UI("MapsButton", refs.LeftElements.transform);
		refs.MapsBtnShadow = UI("MapsButtonShadow", refs.LeftElements.transform);
		refs.PokedexBtn = UI("PokedexButton", refs.RightElements.transform);
		refs.PokedexBtnShadow = UI("PokedexButtonShadow", refs.RightElements.transform);

		var settings = Add<SettingsBar>("SettingsBar", home.transform);
		settings.references.Settings = UI("Settings", settings.transform);
		// The settings sub-panel starts hidden inside its bar.
		settings.references.Settings.SetActive(false);
		settings.references.PolicyButton = Add<Button>("PolicyButton", settings.references.Settings.transform);
		settings.references.PolicyImage = settings.references.PolicyButton.gameObject.AddComponent<Image>();
		settings.references.VibrationText = Label("Vibration", settings.references.Settings.transform);
		refs.SettingsBar = settings;

		var noAds = Add<NoAdsBar>("NoAdsBar", home.transform);
		noAds.Message = Label("NoAdsMessage", noAds.transform);
		// The no-ads message starts hidden, and PurchaseManager is given the bar.
		noAds.Message.gameObject.SetActive(false);
		purchase.NoAdsBar = noAds;

		// Skin menu: the carousel's content holds the skin list, laid out in a row
		var skinMenu = UI("SkinMenu", c);
		// Of the canvas panels, only Home, DebugMode and DemoMenu start active; this menu and
		// those below start hidden.
		skinMenu.SetActive(false);
		refs.SkinMenu = skinMenu;
		var carouselObject = UI("Carousel", skinMenu.transform);
		var content = UI("Content", carouselObject.transform);
		// In Content's local units each 300-wide slot plus 20 spacing takes 320. At scale 0.005
		// that becomes 1.6 units per slot in the carousel's space.
		content.transform.localScale = Vector3.one * 0.005f;
		content.AddComponent<HorizontalLayoutGroup>().spacing = 20;
		var skinList = content.AddComponent<SkinList>();
		var carousel = carouselObject.AddComponent<SkinCarousel>();
		// SkinList and SkinCarousel point at each other through these fields: the list knows its
		// carousel, and the carousel knows the Content that holds the list.
		skinList.Carousel = carousel;
		skinList.skinSlotPrefab = SkinSlotPrefab();
		carousel.Content = content;
		carousel.Cam = skinCamera;
		carousel.AchievementDesc = Label("AchievementDescription", skinMenu.transform);
		carousel.SelectButton = UI("SelectButton", skinMenu.transform);
		carousel.Completion = UI("Completion", skinMenu.transform);
		carousel.CompletionBar = Img("CompletionBar", carousel.Completion.transform);
		carousel.CompletionBarShadow = Img("CompletionBarShadow", carousel.Completion.transform);
		carousel.CompletionValue = Label("CompletionValue", carousel.Completion.transform);
		carousel.CoinsCounterContainer = UI("SkinCoinsContainer", skinMenu.transform);
		carousel.CoinsCounter = Label("SkinCoins", carousel.CoinsCounterContainer.transform);
		carousel.SkinPriceContainer = UI("SkinPriceContainer", skinMenu.transform);
		carousel.SkinPrice = Label("SkinPrice", carousel.SkinPriceContainer.transform);
		carousel.SkinDisabledPriceContainer = UI("SkinDisabledPriceContainer", skinMenu.transform);
		carousel.SkinDisabledPrice = Label("SkinDisabledPrice", carousel.SkinDisabledPriceContainer.transform);
		// The select button, completion display and both price containers start hidden.
		foreach (var g in new[] { carousel.SelectButton, carousel.Completion, carousel.SkinPriceContainer, carousel.SkinDisabledPriceContainer })
			g.SetActive(false);

		// Game
		var gamePanel = UI("Game", c);
		gamePanel.SetActive(false);
		refs.Game = gamePanel;
		refs.Leaderboard = UI("Leaderboard", gamePanel.transform);
		// Five ranking slots plus one for the local player. RankingElement creates each one
		// inactive.
		refs.rankingElements = new UIRealTimeRankingElement[5];
		for (int i = 0; i < 5; i++)
			refs.rankingElements[i] = RankingElement("Rank" + (i + 1), refs.Leaderboard.transform);
		refs.localPlayerRanking = RankingElement("RankPlayer", refs.Leaderboard.transform);
		refs.GameBar = UI("GameBar", gamePanel.transform);
		refs.GameBestBar = Img("GameBestBar", refs.GameBar.transform);
		refs.GameBestBar.gameObject.AddComponent<Shadow>();
		refs.GameBestBarshadow = Img("GameBestBarShadow", refs.GameBar.transform);
		refs.GameScoreText = Label("GameScore", refs.GameBar.transform);
		refs.GameBestScore = Label("GameBestScore", gamePanel.transform);
		refs.GameKillIcon = UI("KillIcon", gamePanel.transform);
		// The kill counter starts showing "x0".
		refs.KillText = Label("Kills", refs.GameKillIcon.transform, "x0");
		refs.FeedbackPrefab = FeedbackPrefab();

		var rv = Add<RVPanel>("ReviveOffer", c);
		rv.gameObject.AddComponent<RectTransform>();
		// The revive panel starts hidden. Its object is named ReviveOffer, which Program.Show
		// lists.
		rv.gameObject.SetActive(false);
		refs.RVPanel = rv.gameObject;
		refs.RvPopUp = UI("RvPopUp", rv.transform).GetComponent<RectTransform>();
		refs.AcceptRVButton = Add<Button>("AcceptRVButton", refs.RvPopUp);
		refs.RefuseRVButton = Add<Button>("RefuseRVButton", refs.RvPopUp);
		rv.TimerText = Label("ReviveTimer", refs.RvPopUp);
		rv.TimerBar = Img("ReviveTimerBar", refs.RvPopUp);

		// Game over
		var gameOver = UI("GameOver", c);
		gameOver.SetActive(false);
		refs.GameOver = gameOver;
		refs.VictoryFX = Obj("VictoryFX", r);
		refs.GameOverContent = UI("GameOverContent", gameOver.transform);
		// Game over has two alternative layouts, WithoutCoins and WithCoins, each with its own
		// score bar, shadow and score texts.
		var without = UI("WithoutCoins", refs.GameOverContent.transform);
		refs.WithoutCoins = without;
		refs.GameOverScoreBarContent = UI("ScoreBarContent", without.transform);
		refs.GameOverScoreBar = Img("ScoreBar", refs.GameOverScoreBarContent.transform);
		refs.GameOverScoreBar.gameObject.AddComponent<Shadow>();
		refs.GameOverScoreBarShadow = Img("ScoreBarShadow", refs.GameOverScoreBarContent.transform);
		refs.GameOverScoreText = Label("Score", without.transform);
		refs.GameOverScoreShadowText = Label("ScoreShadow", without.transform);
		refs.GameOverKillText = Label("GameOverKills", without.transform);
		refs.GameOverShadowKillText = Label("GameOverKillsShadow", without.transform);
		refs.GameOverBestScoreText = Label("GameOverBest", refs.GameOverContent.transform);
		var with = UI("WithCoins", refs.GameOverContent.transform);
		refs.WithCoins = with;
		refs.CoinsGameOverScoreBarContent = UI("CoinsScoreBarContent", with.transform);
		refs.CoinsGameOverScoreBar = Img("CoinsScoreBar", refs.CoinsGameOverScoreBarContent.transform);
		refs.CoinsGameOverScoreBar.gameObject.AddComponent<Shadow>();
		refs.CoinsGameOverScoreBarShadow = Img("CoinsScoreBarShadow", refs.CoinsGameOverScoreBarContent.transform);
		refs.CoinsGameOverScoreText = Label("CoinsScore", with.transform);
		refs.CoinsGameOverScoreShadowText = Label("CoinsScoreShadow", with.transform);
		refs.CoinsGameOverScoreTextRecap = Label("CoinsScoreRecap", with.transform);
		refs.CoinsGameOverKillText = Label("CoinsKills", with.transform);
		refs.CoinsRewardScore = Label("CoinsRewardScore", with.transform);
		refs.CoinsRewardKill = Label("CoinsRewardKill", with.transform);
		refs.CoinsRewardTotal = Label("CoinsRewardTotal", with.transform);
		refs.OkButton = Add<Button>("OkButton", refs.GameOverContent.transform);
		refs.OkButtonImage = refs.OkButton.gameObject.AddComponent<Image>();
		refs.OkButtonText = Label("OkButtonText", refs.OkButton.transform, "OK");

		// Maps and pokedex
		refs.LevelList = UI("LevelList", c);
		// The level list, map unlock and pokedex panels start hidden. Level slots and pokedex
		// slots get templates that each list is filled from.
		refs.LevelList.SetActive(false);
		refs.LevelListContent = UI("LevelListContent", refs.LevelList.transform).transform;
		refs.LevelSlot = LevelSlotPrefab();
		refs.MapUnlockPanel = UI("MapUnlock", c);
		refs.MapUnlockPanel.SetActive(false);
		refs.MapUnlockPopUp = Img("MapUnlockPopUp", refs.MapUnlockPanel.transform);
		refs.MapUnlockLogo = Img("MapUnlockLogo", refs.MapUnlockPopUp.transform);
		refs.MapUnlockButton = Add<Button>("MapUnlockButton", refs.MapUnlockPopUp.transform);
		refs.Pokedex = UI("Pokedex", c);
		refs.Pokedex.SetActive(false);
		refs.PokedexContent = UI("PokedexContent", refs.Pokedex.transform).transform;
		// The pokedex slot template sits under the prefab holder with a single Picture image
		// child.
		refs.PokedexSlot = UI("PokedexSlot", _prefabs);
		Img("Picture", refs.PokedexSlot.transform);

		// Skin unlock pop-up, notification and help
		inventory.Unlocker = Add<InventoryUnlock>("InventoryUnlock", inventory.transform);
		// The unlock pop-up moves between y -1500 and 0. The notification uses y 300 and -100, and
		// the help pop-up also uses -1500 and 0.
		inventory.UseDefaultSkinUnlockHandler = true;
		inventory.SkinUnlockStartPosition = new Vector3(0, -1500, 0);
		inventory.SkinUnlockEndPosition = Vector3.zero;
		inventory.SkinUnlockPopUp = PopUp("UnlockPopUp", c);
		inventory.SkinUnlockNotification = Add<BasicUnlockNotification>("UnlockNotification", c);
		// The notification and both pop-ups are created inactive, and are named
		// UnlockNotification, UnlockPopUp and HelpPopUp for Program.Show.
		inventory.SkinUnlockNotification.gameObject.AddComponent<RectTransform>();
		inventory.SkinUnlockNotification.IconRenderer = Img("NotificationIcon", inventory.SkinUnlockNotification.transform);
		inventory.SkinUnlockNotification.Description = Label("NotificationDescription", inventory.SkinUnlockNotification.transform);
		inventory.SkinUnlockNotification.gameObject.SetActive(false);
		inventory.NotificationStartPosition = new Vector3(0, 300, 0);
		inventory.NotificationEndPosition = new Vector3(0, -100, 0);
		inventory.UseDefaultSkinHelpHandler = true;
		inventory.SkinHelpPopUp = PopUp("HelpPopUp", c);
		inventory.SkinHelpStartPosition = new Vector3(0, -1500, 0);
		inventory.SkinHelpEndPosition = Vector3.zero;

		// Test mode
		refs.DebugMode = UI("DebugMode", c);
		// The test-mode window holds pairs of a text field and an image for each of five colours.
		// These are the three background gradient colours and the two playground colours set
		// above, alongside camera offset, rotation and size fields.
		var d = debug.references;
		d.testModeWindow = UI("TestMode", refs.DebugMode.transform);
		d.testModeMainPanel = UI("TestModeMainPanel", d.testModeWindow.transform);
		d.testModeToggleDisplay = Add<CanvasGroup>("TestModeToggle", d.testModeWindow.transform);
		d.Cam = cam;
		var p = d.testModeMainPanel.transform;
		d.textColorBackgroundTop = Field("textColorBackgroundTop", p);
		d.imageColorBackgroundTop = Img("imageColorBackgroundTop", p);
		d.textColorBackgroundMid = Field("textColorBackgroundMid", p);
		d.imageColorBackgroundMid = Img("imageColorBackgroundMid", p);
		d.textColorBackgroundBot = Field("textColorBackgroundBot", p);
		d.imageColorBackgroundBot = Img("imageColorBackgroundBot", p);
		d.textColorPlayground = Field("textColorPlayground", p);
		d.imageColorPlayground = Img("imageColorPlayground", p);
		d.textColorPlaygroundShadow = Field("textColorPlaygroundShadow", p);
		d.imageColorPlaygroundShadow = Img("imageColorPlaygroundShadow", p);
		d.playerColorDropdown = Add<Dropdown>("playerColorDropdown", p);
		// The player colour dropdown gets an Image on its own object; the A/B test dropdown below
		// does not.
		d.playerColorDropdown.gameObject.AddComponent<Image>();
		d.playerColorDropdown.captionText = Label("playerColorLabel", d.playerColorDropdown.transform);
		d.abTestDropDown = Add<Dropdown>("abTestDropDown", p);
		d.abTestDropDown.captionText = Label("abTestLabel", d.abTestDropDown.transform);
		d.textCamOffsetX = Field("textCamOffsetX", p);
		d.textCamOffsetY = Field("textCamOffsetY", p);
		d.textCamOffsetZ = Field("textCamOffsetZ", p);
		d.textCamRotationX = Field("textCamRotationX", p);
		d.textCamRotationY = Field("textCamRotationY", p);
		d.textCamRotationZ = Field("textCamRotationZ", p);
		d.textCamSizeMin = Field("textCamSizeMin", p);
		d.textCamSizeMax = Field("textCamSizeMax", p);
		// The joystick is a direct child of the canvas, not of the test-mode window, so it is
		// active once the root is. Program's stick command finds it through Host.FindActive.
		d.joystick = Add<SimpleJoystick>("Joystick", c);
		d.imageJoystick = Img("JoystickBase", d.joystick.transform);
		d.imageStick = Img("JoystickStick", d.joystick.transform);

		// Asset-package demo panels
		demo.menuContainer = UI("DemoMenu", c);
		// The demo menu container stays active, while the landscape and portrait layouts start
		// hidden.
		demo.landscapeUI = UI("DemoLandscapeUI", c);
		demo.portraitUI = UI("DemoPortraitUI", c);
		demo.landscapeUI.SetActive(false);
		demo.portraitUI.SetActive(false);

		// Switching the root on activates the whole wired scene at once.
		root.SetActive(true);
	}

	// ---- prefabs ----

	static Zone ZonePrefab()
	{
		// The zone template is tagged "Zone" and has radius 4. It carries its main renderer plus
		// four child meshes: shadow, mask, created and start shadow, each with its own white
		// material.
		var zone = Add<Zone>("Zone", _prefabs);
		var o = zone.gameObject;
		o.tag = "Zone";
		o.AddComponent<MeshFilter>();
		zone.Renderer = o.AddComponent<MeshRenderer>();
		zone.Renderer.material = Mat(Color.white);
		zone.Radius = 4;
		zone.ShadowMesh = MeshChild("Shadow", o.transform);
		zone.MaskMesh = MeshChild("Mask", o.transform);
		zone.CreatedMesh = MeshChild("Created", o.transform);
		zone.ShadowStartRenderer = MeshChild("StartShadow", o.transform).GetComponent<MeshRenderer>();
		return zone;
	}

	/// <summary>
	/// Builds the player template: a trigger sphere of radius 0.5, skin container, IA component and
	/// burning trail. The name label, crown and progress canvas are separate templates, not
	/// children of the player.
	/// </summary>
	static Player PlayerPrefab()
	{
		var player = Add<Player>("Player", _prefabs);
		var o = player.gameObject;
		o.AddComponent<LineRenderer>();
		var useSkin = o.AddComponent<UseSkin>();
		useSkin.SkinContainer = Obj("SkinContainer", o.transform);
		o.AddComponent<IA>();
		var collider = o.AddComponent<SphereCollider>();
		collider.isTrigger = true;
		collider.radius = 0.5f;
		player.LineRendererForBurning = Add<LineRenderer>("BurningTrail", o.transform);
		player.ZoneParticles = Add<ParticleSystem>("ZoneParticles", o.transform);
		player.ZoneParticles.gameObject.AddComponent<ParticleSystemRenderer>();
		player.ChineseFont = Asset<TMP_FontAsset>("ChineseFont");

		var name = Add<TextMeshPro>("PlayerName", _prefabs);
		// Each attached template follows its target with an offset: the name 1.5 above, the crown
		// on it, and the progress canvas 1.5 below. Each is at z -1, nearer the cameras on the
		// negative side.
		name.gameObject.AddComponent<FollowTarget>().references.offset = new Vector3(0, 1.5f, -1);
		player.PlayerNameObject = name.gameObject;

		var crown = Add<MeshRenderer>("Crown", _prefabs);
		crown.gameObject.AddComponent<FollowTarget>().references.offset = new Vector3(0, 0, -1);
		player.CrownPrefab = crown.gameObject;

		var progress = Add<ProgressCanvas>("ProgressCanvas", _prefabs);
		progress.gameObject.AddComponent<FollowTarget>().references.offset = new Vector3(0, -1.5f, -1);
		// The progress canvas is scaled by 0.02 to shrink it to the size of a player.
		progress.transform.localScale = Vector3.one * 0.02f;
		progress.LevelBar = Img("LevelBar", progress.transform);
		player.ProgressCanvasPrefab = progress;
		return player;
	}

	static GameObject TrailPrefab()
	{
		var trail = Add<TrailCollider>("TrailPiece", _prefabs);
		// The trail piece is tagged "TrailCollider" and has a 0.4 by 0.4 by 1 box collider.
		trail.tag = "TrailCollider";
		var box = trail.gameObject.AddComponent<BoxCollider>();
		box.size = new Vector3(0.4f, 0.4f, 1f);
		trail.gameObject.AddComponent<MeshRenderer>();
		return trail.gameObject;
	}

	static SkinSlot SkinSlotPrefab()
	{
		var slot = Add<SkinSlot>("SkinSlot", _prefabs);
		// A 300 by 300 slot is what the carousel spacing above is measured against. Tick is its
		// only child.
		slot.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(300, 300);
		slot.Tick = UI("Tick", slot.transform);
		return slot;
	}

	static LevelListSlot LevelSlotPrefab()
	{
		var slot = Add<LevelListSlot>("LevelSlot", _prefabs);
		slot.gameObject.AddComponent<RectTransform>();
		slot.Icon = Img("LevelIcon", slot.transform);
		slot.Number = Label("LevelNumber", slot.transform);
		slot.BestScore = Label("LevelBest", slot.transform);
		// Only the lock label's GameObject is kept, with the text "LOCKED".
		slot.Lock = Label("LevelLock", slot.transform, "LOCKED").gameObject;
		return slot;
	}

	static VisualFeedback FeedbackPrefab()
	{
		var feedback = Add<VisualFeedback>("Feedback", _prefabs);
		feedback.gameObject.AddComponent<RectTransform>();
		feedback.text = Label("FeedbackText", feedback.transform);
		return feedback;
	}

	static UIRealTimeRankingElement RankingElement(string name, Transform parent)
	{
		// Each ranking row has a content rect holding a text and a shadowed background. It starts
		// inactive and is shown only when a rank fills it.
		var element = Add<UIRealTimeRankingElement>(name, parent);
		element.gameObject.AddComponent<RectTransform>();
		element.contentTransform = UI(name + "Content", element.transform).GetComponent<RectTransform>();
		element.scoreText = Label(name + "Text", element.contentTransform);
		element.backgroundImage = Img(name + "Background", element.contentTransform);
		element.backgroundImage.gameObject.AddComponent<Shadow>();
		element.gameObject.SetActive(false);
		return element;
	}

	static BasicPopUp PopUp(string name, Transform parent)
	{
		// The pop-up gets a close button child named after it with "Close" added, and starts
		// inactive.
		var popUp = Add<BasicPopUp>(name, parent);
		popUp.gameObject.AddComponent<RectTransform>();
		popUp.closeButton = Add<Button>(name + "Close", popUp.transform);
		popUp.gameObject.SetActive(false);
		return popUp;
	}

	/// <summary>
	/// Each pool is its own object under PoolManager and keeps only the template it copies.
	/// </summary>
	static ObjectPool Pool(string name, Transform parent, GameObject prefab)
	{
		var pool = Add<ObjectPool>(name, parent);
		pool.Prefab = prefab;
		return pool;
	}

	// ---- assets ----

	static SkinParameter.Skin SkinAsset(string id, bool isDefault, int price, Color color)
	{
		// Each skin model is a template under the prefab holder. Its derived colours scale every
		// channel, alpha included, so STAR's (1, 0.8, 0, 1) gives a zone shadow of (0.8, 0.64, 0,
		// 0.8) and a score colour of (0.6, 0.48, 0, 0.6).
		var model = Add<Skin>("Skin_" + id, _prefabs);
		model.gameObject.AddComponent<MeshFilter>();
		var renderer = model.gameObject.AddComponent<MeshRenderer>();
		renderer.material = Mat(color);
		model.Renderers.Add(renderer);
		model.TrailColor = color;
		model.ZoneColor = color;
		model.ZoneShadowColor = color * 0.8f;
		model.ScoreColor = color * 0.6f;
		model.ExplosionColor = color;
		// The unlocked and locked icons are separate blank sprites, the second named with
		// "_locked" added to the id.
		return new SkinParameter.Skin(isDefault, isDefault, id, model.gameObject, BlankSprite(id), BlankSprite(id + "_locked"), price);
	}

	/// <summary>
	/// Creates an achievement of type T on its own template object named after the skin it unlocks.
	/// It sets the objective, turns on progression and adds one tracking key.
	/// </summary>
	static Achievement AchievementAsset<T>(string skinId, string description, int objective, AchievementKeys key) where T : Achievement
	{
		var achievement = Add<T>("Achievement_" + skinId, _prefabs);
		achievement.unlockableSkinId = skinId;
		achievement.description = description;
		achievement.objective = objective;
		achievement.hasProgression = true;
		achievement.keysToUse.Add(key);
		return achievement;
	}

	/// <summary>
	/// The level's name is derived from its order plus one, so order 0 becomes "Level1". The icon
	/// sprite gets the same name.
	/// </summary>
	static LevelData LevelAsset(int order, int playerCount, float scale)
	{
		var level = ScriptableObject.CreateInstance<LevelData>();
		level.name = "Level" + (order + 1);
		level.m_Order = order;
		level.m_PlayerCount = playerCount;
		level.m_PlaygroundScale = scale;
		level.m_LevelIcon = BlankSprite(level.name);
		return level;
	}

	/// <summary>
	/// Creates a 1 by 1 texture sprite with a centred pivot, named so the objects using it can be
	/// told apart.
	/// </summary>
	static Sprite BlankSprite(string name)
	{
		var sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static Material Mat(Color color)
	{
		return new Material((Shader)null) { color = color };
	}

	static T Asset<T>(string name) where T : ScriptableObject
	{
		var asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	// ---- building blocks ----

	static GameObject Obj(string name, Transform parent)
	{
		// Passing false keeps the new object's local position, rotation and scale as they are
		// rather than preserving its world pose. A child of the 0.005-scaled Content therefore
		// keeps local scale 1.
		var o = new GameObject(name);
		o.transform.SetParent(parent, false);
		return o;
	}

	/// <summary>
	/// Each component gets a GameObject of its own with the given name, which Program's call
	/// command can match by name.
	/// </summary>
	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// The RectTransform replaces the plain Transform, so layout groups and UI components have a
	/// rect to work with.
	/// </summary>
	static GameObject UI(string name, Transform parent)
	{
		var o = Obj(name, parent);
		o.AddComponent<RectTransform>();
		return o;
	}

	static MeshFilter MeshChild(string name, Transform parent)
	{
		var filter = Add<MeshFilter>(name, parent);
		filter.gameObject.AddComponent<MeshRenderer>().material = Mat(Color.white);
		return filter;
	}

	static Image Img(string name, Transform parent)
	{
		return UI(name, parent).AddComponent<Image>();
	}

	/// <summary>
	/// Labels start with empty text unless given one, and Program.Show skips empty texts.
	/// </summary>
	static Text Label(string name, Transform parent, string text = "")
	{
		var label = UI(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static InputField Field(string name, Transform parent)
	{
		return UI(name, parent).AddComponent<InputField>();
	}
}
