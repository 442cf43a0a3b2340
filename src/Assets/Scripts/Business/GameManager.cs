/*
 * Acts as the scene-wide game controller: it loads the saved coins, best score and vibration
 * setting, applies camera, speed and frame-rate presets from its feature flags, starts a round,
 * and reports round ends to the SDK. Other scripts reach it through the static instance assigned
 * in Awake. Each Update tops up bots and applies pathfinding graph updates that were queued one
 * frame earlier. Level mode (EnableMaps) sends best scores, camera setup and analytics through
 * LevelManager; otherwise best score lives in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake with no duplicate check, so the last GameManager to wake wins.
	/// </summary>
	public static GameManager instance = null;

	[HideInInspector]
	public bool IsStarted = false;

	private float _bestScore;
	static string PLAYER_PREFS_BEST_SCORE = "PLAYER_PREFS_BEST_SCORE";

	static string PLAYER_PREFS_VIBRATION = "PLAYER_PREFS_VIBRATION";
	private bool _vibrations = true;
	public bool Vibrations { get { return _vibrations; } }

	private Camera _cam;
	public Transform Background;

	/// <summary>
	/// Two-stage queue: bounds queued during one Update pass are only sent to the pathfinding graph
	/// on the following Update.
	/// </summary>
	private List<Bounds> _AstarRecalculationDelayedFrame = new List<Bounds>();
	private List<Bounds> _AstarRecalculation = new List<Bounds>();

	public float CameraMinSize = 20;
	public float CameraMaxSize = 30;
	public float PlayerSpeed = 10;
	public float IASpeed = 10;
	public float PlayerRotationSpeed = 8;
	public float IARotationSpeed = 4;
	public int NbPlayers = 14;

	private int _framerate = 60;

	private int _coins;
	public int Coins { get { return _coins; } }

	/// <summary>
	/// The flag setters below only store the value; presets such as zoom, speed and FPS change only
	/// when SetZoomValues, SetSpeedValues or SetFPS run again.
	/// </summary>
	private bool _hideUI;
	public bool HideUI {
		get { return _hideUI; }
		set {
			_hideUI = value;
		}
	}

	private bool _hidePlayer;
	public bool HidePlayer {
		get { return _hidePlayer; }
		set {
			_hidePlayer = value;
		}
	}

	private bool _hidePseudos;
	public bool HidePseudos {
		get { return _hidePseudos; }
		set {
			_hidePseudos = value;
		}
	}

	private bool _forceCrownOnPlayer;
	public bool ForceCrownOnPlayer {
		get { return _forceCrownOnPlayer; }
		set {
			_forceCrownOnPlayer = value;
		}
	}

	private bool _crownDisabled;
	public bool CrownDisabled {
		get { return _crownDisabled; }
		set {
			_crownDisabled = value;
		}
	}

	private bool _enableMaps;
	public bool EnableMaps {
		get { return _enableMaps; }
		set {
			_enableMaps = value;
		}
	}

	private bool _enablePokedex;
	public bool EnablePokedex {
		get { return _enablePokedex; }
		set {
			_enablePokedex = value;
		}
	}

	private bool _enableNewZoom;
	public bool EnableNewZoom {
		get { return _enableNewZoom; }
		set {
			_enableNewZoom = value;
		}
	}


	private bool _enableBanner;
	public bool EnableBanner {
		get { return _enableBanner; }
		set {
			_enableBanner = value;
		}
	}

	private bool _enableSpeed;
	public bool EnableSpeed {
		get { return _enableSpeed; }
		set {
			_enableSpeed = value;
		}
	}

	private bool _enableMediumSpeed;
	public bool EnableMediumSpeed {
		get { return _enableMediumSpeed; }
		set {
			_enableMediumSpeed = value;
		}
	}

	private bool _enableLowFPS;
	public bool EnableLowFPS {
		get { return _enableLowFPS; }
		set {
			_enableLowFPS = value;
		}
	}

	private bool _enableSlowTailBurn;
	public bool EnableSlowTailBurn {
		get { return _enableSlowTailBurn; }
		set {
			_enableSlowTailBurn = value;
		}
	}

	private bool _enableFeedbacks;
	public bool EnableFeedbacks {
		get { return _enableFeedbacks; }
		set {
			_enableFeedbacks = value;
		}
	}

	private bool _enableLevelKill;
	public bool EnableLevelKill {
		get { return _enableLevelKill; }
		set {
			_enableLevelKill = value;
		}
	}

	private bool _enableLevelZone;
	public bool EnableLevelZone {
		get { return _enableLevelZone; }
		set {
			_enableLevelZone = value;
		}
	}

	private bool _enableSkins;
	public bool EnableSkins {
		get { return _enableSkins; }
		set {
			_enableSkins = value;
		}
	}

	private bool _enableAchievements;
	public bool EnableAchievements {
		get { return _enableAchievements; }
		set {
			_enableAchievements = value;
		}
	}

	private bool _enableCoins;
	public bool EnableCoins {
		get { return _enableCoins; }
		set {
			_enableCoins = value;
		}
	}

	public float BestScore {
		get { return _bestScore; }
	}

	/// <summary>
	/// Coins load here, before any Start, so other scripts can read Coins from their own Start.
	/// </summary>
	void Awake() {
		instance = this;
		_cam = Camera.main;
		_coins = PlayerPrefs.GetInt("COINS", 0);
	}
	/// <summary>
	/// Waits two seconds, then switches to 1920x1080 windowed, turns off vsync and caps the frame
	/// rate at 5.
	/// </summary>
	IEnumerator DegradeFrameRate() {
		yield return new WaitForSeconds(2f);
		Screen.SetResolution(1920, 1080, false);
		QualitySettings.vSyncCount = 0;
		Application.targetFrameRate = 5;
	}
	/// <summary>
	/// SetSpeedValues walks ZoneManager's players, so ZoneManager must be ready before this Start
	/// runs.
	/// </summary>
	void Start()
	{
		SetZoomValues();
		StartCoroutine(GameStart());

		SetSpeedValues();
		SetFPS();

		// Level mode reads the best score for the current level; otherwise one global PlayerPrefs
		// value is used, defaulting to 0.
		if (EnableMaps)
		{
			_bestScore = LevelManager.Instance.GetBestForCurrentLevel();
		}
		else
		{
			_bestScore = PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_SCORE, 0);
		}
		_vibrations = PlayerPrefsX.GetBool(PLAYER_PREFS_VIBRATION, true);

		UIManager.Instance.SetBestScore(_bestScore);

		UIManager.Instance.UpdateCoins(_coins);

		UIManager.Instance.Home();
	}

	/// <summary>
	/// Overwrites any inspector values for the camera bounds: new zoom gives 15–20, otherwise
	/// 20–30.
	/// </summary>
	public void SetZoomValues()
	{
		if (EnableNewZoom)
		{
			CameraMinSize = 15;
			CameraMaxSize = 20;
		}
		else
		{
			CameraMinSize = 20;
			CameraMaxSize = 30;
		}
	}

	public void SetSpeedValues()
	{
		if (EnableSpeed)
		{
			PlayerSpeed = 15;
			IASpeed = 15;
			PlayerRotationSpeed = 8;
			IARotationSpeed = 8;
		}
		else if (EnableMediumSpeed)
		{
			PlayerSpeed = 12.5f;
			IASpeed = 12.5f;
			PlayerRotationSpeed = 8;
			IARotationSpeed = 6;
		}
		else
		{
			PlayerSpeed = 10;
			IASpeed = 10;
			PlayerRotationSpeed = 8;
			IARotationSpeed = 4;
		}

		// Players that already exist pick up the new values here; later spawns are assumed to read
		// them on their own.
		foreach (var p in ZoneManager.instance.Players)
		{
			p.UpdateSpeed();
		}
	}

	/// <summary>
	/// Low FPS targets 30 frames per second, otherwise 60.
	/// </summary>
	public void SetFPS()
	{
		if (EnableLowFPS)
		{
			_framerate = 30;
		}
		else
		{
			_framerate = 60;
		}
		Application.targetFrameRate = _framerate;
	}

	void Update()
	{
		SpawnBotIfNecessary();

		// Applies the bounds promoted last frame, then clears them so each one is applied once.
		foreach (var b in _AstarRecalculation)
		{
			AstarPath.active.UpdateGraphs(b);
		}
		_AstarRecalculation.Clear();

		// Promotes this frame's requests, so a bounds added with AddAstarRecalculation is applied
		// on the next Update, not the current one.
		if (_AstarRecalculationDelayedFrame.Count > 0)
		{
			_AstarRecalculation.AddRange(_AstarRecalculationDelayedFrame);
			_AstarRecalculationDelayedFrame.Clear();
		}
	}

	/// <summary>
	/// IsStarted turns true only after three end-of-frame waits.
	/// </summary>
	IEnumerator GameStart()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		IsStarted = true;
	}

	/// <summary>
	/// Rescans the whole pathfinding graph at the start of every round.
	/// </summary>
	public void Play()
	{
		UIManager.Instance.ShowGame();
		AstarPath.active.Scan();
		_cam.orthographicSize = CameraMinSize;

		if (EnableMaps)
		{
			// In level mode the camera stops following and is zoomed out to show the playground
			// before the player spawns.
			_cam.transform.position = _cam.GetComponent<FollowTarget>().references.offset;
			_cam.GetComponent<FollowTarget>().enabled = false;
			var scaleFactor = Playground.Instance.GetScaleFactor();
			// For example, a scale factor of 1 gives a camera size of 30 and a background scale of
			// 4.5 × 30 / 20 = 6.75.
			var camSize = 20 + scaleFactor * 10;
			var backgroundScale = 4.5f * camSize / 20;
			_cam.orthographicSize = camSize;
			Background.transform.localScale = Vector3.one * backgroundScale;
			// The player spawns 0.75 s later, through PlayDelayed.
			Invoke("PlayDelayed", 0.75f);
		}
		else
		{
			_cam.GetComponent<FollowTarget>().enabled = true;
			ZoneManager.instance.SpawnPlayer(false);
		}

		VoodooSauce.OnGameStarted();
	}

	private void PlayDelayed()
	{
		ZoneManager.instance.SpawnPlayer(false);
	}

	/// <summary>
	/// Only in level mode: over 0.5 s it tweens the zoom back to CameraMinSize, the background back
	/// to 4.5, and the camera onto the spawn point plus the follow offset.
	/// </summary>
	public void OnPlayerSpawned(Vector3 position)
	{
		if (!EnableMaps)
			return;

		_cam.DOOrthoSize(CameraMinSize, 0.5f);
		Background.DOScale(4.5f, 0.5f);
		Vector3 baseOffset = _cam.GetComponent<FollowTarget>().references.offset;
		var offset = position + baseOffset;
		_cam.transform.DOMove(offset, 0.5f);
	}

	/// <summary>
	/// In level mode it counts games played per level order; SetBestScore reads that count for its
	/// success event.
	/// </summary>
	public void OnGameOver(int score)
	{
		if (EnableMaps)
		{
			var customParams = new Dictionary<string, object>();
			customParams["Level"] = LevelManager.Instance.GetCurrentLevel().m_Order;
			customParams["Score"] = score;
			VoodooSauce.OnGameFinished(true, score, customParams);


			var gameCount = PlayerPrefs.GetInt("PLAYER_PREFS_LEVEL_GAME_COUNT_" + LevelManager.Instance.GetCurrentLevel().m_Order, 0);
			gameCount += 1;
			PlayerPrefs.SetInt("PLAYER_PREFS_LEVEL_GAME_COUNT_" + LevelManager.Instance.GetCurrentLevel().m_Order, gameCount);
		}
		else
		{
			VoodooSauce.OnGameFinished(score);
		}
	}

	/// <summary>
	/// Spawns at most one bot per frame until players reach the target minus one. With 14 targeted
	/// and 10 present, remaining is 3 and one bot spawns this frame.
	/// </summary>
	private void SpawnBotIfNecessary()
	{
		int remainingPlayers = 0;
		if (EnableMaps)
		{
			remainingPlayers = Mathf.Max(0, LevelManager.Instance.GetCurrentLevel().m_PlayerCount - ZoneManager.instance.GetNbPlayers() - 1);
		}
		else
		{
			remainingPlayers = Mathf.Max(0, NbPlayers - ZoneManager.instance.GetNbPlayers() - 1);
		}

		if (remainingPlayers > 0)
		{
			ZoneManager.instance.SpawnPlayer(true);
		}
	}

	/// <summary>
	/// Stores newBest unconditionally; the caller decides whether it beats the old best.
	/// </summary>
	public void SetBestScore(float newBest)
	{
		_bestScore = newBest;

		if (EnableMaps)
		{
			// Reaching 25 while the next level is still locked fires a Level_Success event and
			// unlocks it; the best score is then saved for the current level.
			if (!LevelManager.Instance.IsNextLevelUnlocked() && newBest >= 25)
			{
				var params_ = new Dictionary<string, object>();
				params_["Level"] = LevelManager.Instance.GetCurrentLevel().m_Order;
				params_["GameCount"] = PlayerPrefs.GetInt("PLAYER_PREFS_LEVEL_GAME_COUNT_" + LevelManager.Instance.GetCurrentLevel().m_Order, 0);
				VoodooSauce.TrackCustomEvent("Level_Success", params_);
				LevelManager.Instance.UnlockNextLevel();
			}
			LevelManager.Instance.SetBestForCurrentLevel(newBest);
		}
		else
		{
			PlayerPrefs.SetFloat(PLAYER_PREFS_BEST_SCORE, _bestScore);
		}
		UIManager.Instance.SetBestScore(_bestScore);
	}

	public void UpdateBestScoreForLevel()
	{
		_bestScore = LevelManager.Instance.GetBestForCurrentLevel();
		UIManager.Instance.SetBestScore(_bestScore);
	}

	/// <summary>
	/// Zooms out as player 1 owns more of the zone and tweens the background in proportion (4.5 at
	/// size 20).
	/// </summary>
	public void AdaptCamera()
	{
		var player = ZoneManager.instance.GetPlayerByID(1);
		if (player != null)
		{
			var percent = player.ZonePercent;
			var minSize = CameraMinSize;
			var maxSize = CameraMaxSize;
			var bonusSize = CameraMaxSize;
			// With min 20 and max 30: 10% gives 20 + 3 = 23, which becomes 23.01; 50% gives 35,
			// capped at 30 and then 30.01.
			var size = minSize + bonusSize * (percent / 100);
			size = Mathf.Min(maxSize, size);
			size = Mathf.Floor(size) + 0.01f;
			if (EnableLevelKill || EnableLevelZone)
			{
				// In level modes the size is at least min + 1.5 per level above 1, for example 26
				// at level 5 with min 20.
				var sizeUsingLevel = minSize + 1.5f * (ZoneManager.instance.GetPlayerByID(1).Level - 1);
				size = Mathf.Max(size, sizeUsingLevel);
			}

			_cam.DOOrthoSize(size, 0.5f);
			Background.DOScale(4.5f * size / 20, 0.5f);
		}
	}

	/// <summary>
	/// Queued for the two-stage handling in Update.
	/// </summary>
	public void AddAstarRecalculation(Bounds b)
	{
		_AstarRecalculationDelayedFrame.Add(b);
	}

	public void DismissRewardedVideo()
	{
		var player = ZoneManager.instance.GetPlayerByID(1);
		if (player != null)
		{
			player.KillPlayer(true, false);
		}
		UIManager.Instance.HideRvPanel();
	}

	/// <summary>
	/// The SDK result comes back in OnRewardedVideo.
	/// </summary>
	public void ShowRewardedVideo()
	{
		UIManager.Instance.HideRvPanel();
		VoodooSauce.ShowRewardedVideo(OnRewardedVideo);
	}

	/// <summary>
	/// Success revives player 1 and counts a revive achievement; failure or a skipped video kills
	/// the player as DismissRewardedVideo does.
	/// </summary>
	public void OnRewardedVideo(bool success)
	{
		var player = ZoneManager.instance.GetPlayerByID(1);
		if (success)
		{
			player.Respawn();
			AchievementManager.instance.IncrementPersistentData(AchievementKeys.Revive, 1);
		}
		else
		{
			player.KillPlayer(true, false);
		}
	}

	public void CallDelayedGameOver(float delay, bool drawing)
	{
		StartCoroutine(CallGameOver(delay, drawing));
	}

	private IEnumerator CallGameOver(float delay, bool drawing)
	{
		yield return new WaitForSeconds(delay);
		UIManager.Instance.ShowGameOver(drawing, null);
	}

	public Color GetBackgroundColor(string key)
	{
		return Background.GetComponent<Renderer>().material.GetColor(key);
	}

	public void SetBackgroundColor(string key, Color color)
	{
		Background.GetComponent<Renderer>().material.SetColor(key, color);
	}

	#region VIBRATION
	/// <summary>
	/// Flips the setting, saves it and returns the new value.
	/// </summary>
	public bool SetVibration()
	{
		if (_vibrations)
		{
			_vibrations = false;
			PlayerPrefsX.SetBool(PLAYER_PREFS_VIBRATION, _vibrations);
		}
		else
		{
			_vibrations = true;
			PlayerPrefsX.SetBool(PLAYER_PREFS_VIBRATION, _vibrations);
		}
		return _vibrations;
	}
	#endregion

	#region COINS
	/// <summary>
	/// While coins are disabled, adding does nothing, and CanSpendCoin reports false.
	/// </summary>
	public void AddCoins(int nb)
	{
		if (_enableCoins)
		{
			_coins += nb;
			PlayerPrefs.SetInt("COINS", _coins);
			UIManager.Instance.UpdateCoins(_coins);
		}
	}

	public bool CanSpendCoin(int nb)
	{
		if (!_enableCoins)
			return false;
		return _coins >= nb;
	}

	/// <summary>
	/// An unaffordable spend is silently ignored, leaving coins unchanged.
	/// </summary>
	public void SpendCoins(int nb)
	{
		if (_enableCoins)
		{
			if (CanSpendCoin(nb))
			{
				_coins -= nb;
				PlayerPrefs.SetInt("COINS", _coins);
				UIManager.Instance.UpdateCoins(_coins);
			}
		}
	}

	/// <summary>
	/// For example, a score of 12.34 gives 123 coins, and 3 kills give 30.
	/// </summary>
	public int GetCoinsRewardFromScore(float score)
	{
		return Mathf.RoundToInt(score * 10);
	}

	public int GetCoinsRewardFromKill(int kill)
	{
		return kill * 10;
	}
	#endregion
}
