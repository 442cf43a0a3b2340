/*
 * Drives every screen of the game's UI: home, in-game HUD, game over, skin menu, level list, map
 * unlock pop-up, rewarded-video panel and the gallery of past end shapes. Other objects reach it
 * through the static Instance and call the Show/Hide/Update methods. The usual cycle is ShowGame,
 * then ShowGameOver, which schedules ReturnHome after five seconds; ReturnHome then reaches Home
 * through the interstitial callback. Each screen switch toggles the matching UI root, camera and
 * light. Screenshots of the player's end zone are written under the persistent data path, and
 * their relative paths are kept as JSON in PlayerPrefs; ShowPokedex reloads them as sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.IO;

public class UIManager : MonoBehaviour
{
	/// <summary>
	/// Scene objects assigned in the Inspector. Several fields are reassigned at runtime: Start can
	/// change BaseBestBarFill, and ShowGameOver and SetGameOverScore point the GameOver* fields at
	/// their Coins* counterparts.
	/// </summary>
	[System.Serializable]
	public class EditorReferences
	{
		public Canvas Canvas;

		public GameObject Game;
		public GameObject Home;
		public GameObject GameOver;
		
		[Header("Home")]
		public Image BestBar;
        public Image BestBarShadow;
		public Text BestScoreText;
		public InputField NameField;

		public Image PlayButtonShadow;
		public Button PlayButton;
		public Image PlayButtonImage;
		public Image PlayIcon;
		public GameObject HomeCamera;
		public GameObject SkinContainer;
		public GameObject HomeLight;
		public Light HomeSpotLight, SkinSpotLight;
		public RectTransform BestContainer;
		public GameObject Logo;
		public RectTransform LogoBackground;

		public SettingsBar SettingsBar;

		public GameObject SkinMenu, LeftElements, RightElements, BottomElements;
		public GameObject SkinButton, CameraSkinContainer;

		public Text CoinsCounter;
		public GameObject CoinsCounterContainer;

		public MeshRenderer BackgroundPlane;

		public Material LockedSkinMaterial;

		/// <summary>
		/// Images faded out by ShowSkins and faded back by HideSkin to the alpha recorded in
		/// _playButtonAlphas.
		/// </summary>
		public Image[] PlayButtonImages;

		/// <summary>
		/// Share of the home best bar that is always filled; SetBestScore spreads the 0 to 100%
		/// best score over the remaining 1 - BaseBestBarFill.
		/// </summary>
		public float BaseBestBarFill = 0.115f;

		[Header("Feature")]
		public GameObject Pokedex;
		public Transform PokedexContent;
		public GameObject PokedexSlot;

		public GameObject LevelList;
		public Transform LevelListContent;
		public LevelListSlot LevelSlot;

		public GameObject MapUnlockPanel;
		public Image MapUnlockPopUp;
		public Image MapUnlockLogo;
		public Button MapUnlockButton;

		public Image MapIcon;

		public GameObject PokedexBtn, PokedexBtnShadow;
		public GameObject MapsBtn, MapsBtnShadow;

		[Header("GameOver")]
		public GameObject GameOverCamera;
		public GameObject GameOverContent;

		public GameObject VictoryFX;

		public Text GameOverScoreText;
		public Text GameOverScoreShadowText;
		public Text GameOverBestScoreText;
		public GameObject GameOverScoreBarContent;
		public Image GameOverScoreBar;
		public Image GameOverScoreBarShadow;
		public Button OkButton;
		public Image OkButtonImage;
		public Text OkButtonText;
		public Text GameOverKillText;
		public Text GameOverShadowKillText;

		public GameObject EndZone;

		/// <summary>
		/// Coin-mode versions of the game-over widgets; when coins are enabled they replace the
		/// plain GameOver* references.
		/// </summary>
		public Text CoinsGameOverScoreText;
		public Text CoinsGameOverScoreShadowText;
		public Text CoinsGameOverScoreTextRecap;
		public GameObject CoinsGameOverScoreBarContent;
		public Image CoinsGameOverScoreBar;
		public Image CoinsGameOverScoreBarShadow;
		public Text CoinsGameOverKillText;
		public Text CoinsRewardScore;
		public Text CoinsRewardKill;
		public Text CoinsRewardTotal;

		public GameObject WithCoins;
		public GameObject WithoutCoins;

		[Header("Game")]
		public UIRealTimeRankingElement[] rankingElements;
		/// <summary>
		/// Extra row for the local player, shown only when that player is ranked below the rows in
		/// rankingElements.
		/// </summary>
		public UIRealTimeRankingElement localPlayerRanking;

		public GameObject GameCamera;
		public GameObject GameLight;
		public Image GameBestBar;
		public Image GameBestBarshadow;
		public Text GameScoreText;
		public Text GameBestScore;
		/// <summary>
		/// Share of the in-game best bar that is always filled; UpdateScore scales the rest by
		/// score / best score.
		/// </summary>
		public float GameBestBarFill = 0.383f;
		public Text KillText;

		public GameObject RVPanel;
		public RectTransform RvPopUp;
		public Button RefuseRVButton;
		public Button AcceptRVButton;

		public GameObject Leaderboard;

		public GameObject GameBar;
		public GameObject GameKillIcon;

		public VisualFeedback FeedbackPrefab;

		[Header("DebugMode")]
		public GameObject DebugMode;
	}
	
	/// <summary>
	/// Wrapper class, because JsonUtility serializes objects, not a bare List; PlayerPrefs stores
	/// it under "screenshotPaths".
	/// </summary>
	[System.Serializable]
	public class ScreenshotItems
	{
		/// <summary>
		/// Paths relative to Application.persistentDataPath, oldest first; TakeEndShapeScreenshot
		/// appends and trims this list.
		/// </summary>
		public List<string> ScreenshotPaths;
	}
	
	public static UIManager	Instance;

	/// <summary>
	/// Set by SetEndZone to record which placement branch it took: true when the zone is at least
	/// as wide as it is tall.
	/// </summary>
	bool _zoneLargerThanTaller = false;
	/// <summary>
	/// Winning player passed to ShowGameOver; Home finishes that player off and then clears the
	/// field.
	/// </summary>
	Player _victoryPlayer = null;

	[SerializeField]
	public EditorReferences references = new EditorReferences();

	ScreenshotItems _screenItems = new ScreenshotItems();

	/// <summary>
	/// Level slots in the same order as LevelManager's level list, so a slot's position equals its
	/// level index for UpdateSelectedLevel.
	/// </summary>
	List<LevelListSlot> _levelListSlots = new List<LevelListSlot>();

	/// <summary>
	/// Cap on saved screenshots; past it, the oldest file and its path are dropped.
	/// </summary>
	public int MaxScreenshotNumber = 100;

	/// <summary>
	/// Original alpha of each play-button image, recorded the first time ShowSkins fades it, so
	/// HideSkin can restore it.
	/// </summary>
	Dictionary<Image, float> _playButtonAlphas = new Dictionary<Image, float>();

	List<VisualFeedback> _visualFeedbacks = new List<VisualFeedback>();

	/// <summary>
	/// Only the first UIManager becomes Instance; later ones do not replace it. The debug object is
	/// activated on every Awake.
	/// </summary>
	void Awake ()
	{
		if (UIManager.Instance == null)
		{
			UIManager.Instance = this;
		}

		references.DebugMode.SetActive(true);
	}

	void Start ()
	{
		// ShowGDPRButton is the callback, so the policy button's state depends on the GDPR answer.
		VoodooSauce.RequestGdprApplicability(ShowGDPRButton);

		references.MapsBtn.SetActive(GameManager.instance.EnableMaps);
		references.MapsBtnShadow.SetActive(GameManager.instance.EnableMaps);

		references.PokedexBtn.SetActive(GameManager.instance.EnablePokedex);
		references.PokedexBtnShadow.SetActive(GameManager.instance.EnablePokedex);

		references.VictoryFX.SetActive(false);

		// Gives an empty list when no saved data exists; a saved value replaces the whole
		// _screenItems object.
		_screenItems.ScreenshotPaths = new List<string>();

		if (PlayerPrefs.HasKey("screenshotPaths"))
		{
			_screenItems = JsonUtility.FromJson<ScreenshotItems>(PlayerPrefs.GetString("screenshotPaths"));
		}

		// Screens narrower than 1:2 (for example 1080x2340, aspect about 0.46) get a tighter
		// layout. The zero-duration tweens place elements right away, and the lowered
		// BaseBestBarFill of 0.285 changes SetBestScore's math.
		if (Camera.main.aspect < (1f / 2f))
		{
			references.NameField.GetComponent<RectTransform>().DOAnchorPosX(-10f, 0f);
			
			references.BestContainer.DOAnchorPosX(10f, 0f);
			references.BaseBestBarFill = 0.285f;

			references.Logo.transform.localScale = Vector3.one * .25f;
			references.LogoBackground.sizeDelta = new Vector2 (references.LogoBackground.sizeDelta.x, 120);

			references. Game.GetComponent<RectTransform>().offsetMax = new Vector2 (references. Game.GetComponent<RectTransform>().offsetMax.x, -30);

			references.PlayButton.transform.localPosition += Vector3.up * 25;

			references.PlayButtonShadow.transform.localPosition += Vector3.up * 25;
		}

		PopulateLevelList();
	}

	/// <summary>
	/// Builds one slot per level, in list order, with Index equal to the level's position; the
	/// slots are kept in _levelListSlots for unlock updates.
	/// </summary>
	public void PopulateLevelList()
	{
		int i = 0;

		// Copies the level list so the loop works on its own list.
		List<LevelData> list = new List<LevelData>(LevelManager.Instance.GetLevelList());

		foreach (LevelData levelData in list)
		{
			LevelListSlot newLevelSlot = Instantiate(references.LevelSlot);
			newLevelSlot.transform.SetParent(references.LevelListContent);
			newLevelSlot.transform.localPosition = Vector3.zero;
			newLevelSlot.transform.localScale = Vector3.one;

			newLevelSlot.Level = levelData;

			newLevelSlot.Index = i;

			newLevelSlot.SetData();

			_levelListSlots.Add(newLevelSlot);

			i++;
		}
	}

	/// <summary>
	/// Switches to the in-game HUD: marks the inventory as off-menu, closes settings, swaps to the
	/// game camera and light, and tints the best bar and score text with the player's colour index.
	/// When HideUI is set, the leaderboard, bar, kill icon and best label are hidden.
	/// </summary>
	public void ShowGame ()
	{
		InventoryManager.instance.IsOnMenu = false;

		references.SettingsBar.HideSettings();

		VoodooSauce.HideCrossPromo ();

		references.Home.SetActive(false);
		references.Game.SetActive(true);
		references.GameOver.SetActive(false);

		references.GameCamera.SetActive(true);
		references.GameLight.SetActive(true);
		references.HomeCamera.SetActive(false);
		references.HomeLight.SetActive(false);
		references.GameOverCamera.SetActive(false);

		references.GameBestBar.color = ColorManager.Instance.GetColorForIndex(ColorManager.Instance.PlayerColorIndex);
		references.GameBestBar.GetComponent<Shadow>().effectColor = ColorManager.Instance.GetShadowColorForIndex(ColorManager.Instance.PlayerColorIndex);
        references.GameBestBarshadow.color = ColorManager.Instance.GetShadowColorForIndex(ColorManager.Instance.PlayerColorIndex);
		references.GameScoreText.color = ColorManager.Instance.GetScoreColorForIndex(ColorManager.Instance.PlayerColorIndex);

		if (GameManager.instance.HideUI)
		{
			references.Leaderboard.SetActive(false);
			references.GameBar.SetActive(false);
			references.GameKillIcon.SetActive(false);
			references.GameBestScore.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Builds the game-over screen. In coin mode the GameOver* references are first pointed at the
	/// coin widgets; that change stays for every later use of those fields. The kill text is copied
	/// from the HUD. An end-shape screenshot is taken when requested and the Pokedex is enabled;
	/// ReturnHome is scheduled after 5 seconds.
	/// </summary>
	public void ShowGameOver(bool screenshotZone, Player victoryPlayer = null)
	{
		references.Home.SetActive(false);
		references.Game.SetActive(false);
		references.GameOver.SetActive(true);

		references.GameOverCamera.SetActive(true);

		if (GameManager.instance.EnableCoins)
		{
			references.GameOverScoreText = references.CoinsGameOverScoreText;
			references.GameOverScoreShadowText = references.CoinsGameOverScoreShadowText;
			references.GameOverScoreBarContent = references.CoinsGameOverScoreBarContent;
			references.GameOverScoreBar = references.CoinsGameOverScoreBar;
            references.GameOverScoreBarShadow = references.CoinsGameOverScoreBarShadow;
			references.GameOverKillText = references.CoinsGameOverKillText;

			references.WithCoins.SetActive(true);
			references.WithoutCoins.SetActive(false);
		}
		else
		{
			references.WithCoins.SetActive(false);
			references.WithoutCoins.SetActive(true);
		}

		references.GameOverScoreBar.color = ColorManager.Instance.GetColorForIndex(ColorManager.Instance.PlayerColorIndex);
		references.GameOverScoreBar.GetComponent<Shadow>().effectColor = ColorManager.Instance.GetShadowColorForIndex(ColorManager.Instance.PlayerColorIndex);
        references.GameOverScoreBarShadow.color = ColorManager.Instance.GetShadowColorForIndex(ColorManager.Instance.PlayerColorIndex);
		// The HUD text has the form "x" + count, so coin mode strips the "x" to leave only the
		// number.
		references.GameOverKillText.text = references.KillText.text;

		if (GameManager.instance.EnableCoins)
		{
			references.GameOverKillText.text = references.GameOverKillText.text.Replace("x", string.Empty);
		}

		// The game-over content is inactive while the screenshot renders and is shown again right
		// after.
		references.GameOverContent.SetActive(false);

		if (screenshotZone && GameManager.instance.EnablePokedex)
		{
			// Requires references.EndZone to be set, because the capture moves that object in
			// front of the game-over camera.
			TakeEndShapeScreenshot();
		}
		
		references.GameOverContent.SetActive(true);

		// For a winner, the score bars are hidden and the score text pops from 0.25 to 1.5 scale
		// over 0.35 s with an OutBack ease.
		if (victoryPlayer != null)
		{
			_victoryPlayer = victoryPlayer;
			
			references.GameOverScoreBarContent.SetActive(false);

			references.GameOverScoreBar.gameObject.SetActive(false);
			references.CoinsGameOverScoreBar.gameObject.SetActive(false);

			references.GameOverScoreBarShadow.gameObject.SetActive(false);

			references.GameOverScoreText.transform.localScale = Vector3.one * 0.25f;
			references.GameOverScoreText.transform.DOScale(1.5f, 0.35f).SetEase(Ease.OutBack);

			references.GameOverScoreShadowText.transform.localScale = Vector3.one * 0.25f;
			references.GameOverScoreShadowText.transform.DOScale(1.5f, 0.35f).SetEase(Ease.OutBack);
		}

		Invoke ("ReturnHome", 5f);
	}
	
	/// <summary>
	/// Rebuilds the home screen. It finishes any stored victory player and restores the bars that
	/// ShowGameOver hid. It sets coin and skin visibility from GameManager flags, swaps cameras and
	/// lights back to home, refreshes the best score, colour and skin preview, destroys the end
	/// zone, and shows a pending map unlock.
	/// </summary>
	public void Home ()
	{
		if (_victoryPlayer != null)
		{
			// Best score is checked before the player is killed, then the bars are re-enabled so
			// the next game over starts from its normal layout.
			_victoryPlayer.CheckBestScore();
         	_victoryPlayer.KillPlayer (false, true);
         	_victoryPlayer.Die (true);

			references.VictoryFX.SetActive(false);

			references.GameOverScoreBarContent.SetActive(true);

			references.GameOverScoreBar.gameObject.SetActive(true);
			references.GameOverScoreBarShadow.gameObject.SetActive(true);
			
			_victoryPlayer = null;
		}

		if (GameManager.instance.EnableCoins)
		{
			references.CoinsCounterContainer.SetActive(true);
		}
		else
		{
			references.CoinsCounterContainer.SetActive(false);
		}

		if (GameManager.instance.EnableSkins)
		{
			references.SkinButton.SetActive(true);
		}
		else
		{
			references.SkinButton.SetActive(false);
		}

		InventoryManager.instance.IsOnMenu = true;

		references.Home.SetActive(true);
		references.Game.SetActive(false);
		references.GameOver.SetActive(false);

		references.GameOverCamera.SetActive(false);

		SetBestScore (GameManager.instance.BestScore);

		ColorManager.Instance.SetPlayerColor ();

		references.HomeCamera.SetActive(true);
		references.HomeLight.SetActive(true);
		references.GameCamera.SetActive(false);
		references.GameLight.SetActive(false);

		DisplayHomeSelectedSkin();

		// Spotlight uses the player colour for the "CUBE" skin and the skin's ExplosionColor for
		// every other skin.
		references.HomeSpotLight.color = ColorManager.Instance.GetColorForIndex(ColorManager.Instance.PlayerColorIndex);

		if (InventoryManager.instance.GetCurrentSkin().id != "CUBE")
		{
			references.HomeSpotLight.color = InventoryManager.instance.GetCurrentSkin().skinGo.GetComponent<Skin>().ExplosionColor;
		}

		if (references.EndZone != null)
		{
			// After Destroy, Unity's overloaded null check makes EndZone compare equal to null, so
			// SetEndZone skips it until a new zone is assigned.
			Destroy(references.EndZone);
		}

		if (LevelManager.Instance.NextLevel != null)
		{
			// ShowMapUnlock clears NextLevel, so each unlock pop-up appears only once.
			ShowMapUnlock(LevelManager.Instance.NextLevel);
		}

		VoodooSauce.ShowCrossPromo (null, null);

		references.NameField.text = NameManager.Instance.GetPlayerName ();
	}

	/// <summary>
	/// Replaces the home preview with a fresh instance of the current skin, spinning about the Y
	/// axis at speed 50. Only the "CUBE" skin is recoloured, on its first renderer, with the player
	/// colour.
	/// </summary>
	public void DisplayHomeSelectedSkin ()
	{
		foreach (Transform child in references.SkinContainer.transform)
		{
			Destroy(child.gameObject);
		}
        SkinParameter.Skin current_skin = InventoryManager.instance.GetCurrentSkin ();
		GameObject skin = Instantiate (current_skin.skinGo, references.SkinContainer.transform);
		Rotate rotate = skin.AddComponent<Rotate> ();
		rotate.speed = 50;
		rotate.eulerAngles = new Vector3 (0f, 1f, 0f);


		if (current_skin.id == "CUBE")
		{
			skin.GetComponent<Skin>().Renderers[0].material.color = ColorManager.Instance.GetColorForIndex(ColorManager.Instance.PlayerColorIndex);
		}
	}

	/// <summary>
	/// Opens the rewarded-video panel: it starts at scale 0 and grows to 1 over 0.3 s. Both buttons
	/// stay disabled until the tween completes, so no choice can be made during the pop-in. The
	/// panel's timer starts immediately.
	/// </summary>
	public void ShowRVPanel ()
	{		
		references.AcceptRVButton.interactable = false;
		references.RefuseRVButton.interactable = false;

		references.RvPopUp.DOScale (0f, 0f);

		references.RVPanel.SetActive (true);

		references.RvPopUp.DOScale (1f, 0.3f).SetEase (Ease.OutBack).OnComplete(
			() =>
			{		
				references.AcceptRVButton.interactable = true;
				references.RefuseRVButton.interactable = true;
			}
		);

		references.RVPanel.GetComponent<RVPanel>().StartTimer();
	}

	/// <summary>
	/// Disables both buttons at once, then deactivates the panel only after the 0.3 s shrink
	/// finishes.
	/// </summary>
	public void HideRvPanel ()
	{
		references.AcceptRVButton.interactable = false;
		references.RefuseRVButton.interactable = false;

		references.RvPopUp.DOScale (0f, 0.3f).SetEase (Ease.InBack).OnComplete(
			() =>
			{
				references.RVPanel.SetActive (false);
			}
		);
	}
	
	/// <summary>
	/// Cancels the 5-second Invoke from ShowGameOver so that an early call is not followed by a
	/// second one, then hands Home to the interstitial call as its callback.
	/// </summary>
	public void ReturnHome ()
	{
		CancelInvoke ("ReturnHome");
		VoodooSauce.ShowInterstitial (Home);
	}

	/// <summary>
	/// Recolours only default skins, and expects the preview's first child to carry the
	/// MeshRenderer.
	/// </summary>
	public void UpdateHomeCubeColor ()
	{
		if (InventoryManager.instance.GetCurrentSkin ().defaultSkin)
		{
			references.SkinContainer.transform.GetChild (0).GetComponent<MeshRenderer> ().material.color = ColorManager.Instance.GetColorForIndex (ColorManager.Instance.PlayerColorIndex);
		}
	}

	/// <summary>
	/// Callback for the GDPR applicability request; it turns the policy button and its image on or
	/// off together.
	/// </summary>
	public void ShowGDPRButton (bool show)
	{
		references.SettingsBar.references.PolicyButton.interactable = show;
		references.SettingsBar.references.PolicyImage.enabled = show;
	}

	void SetFirstPlayerName ()
	{
		references.NameField.text = NameManager.Instance.GetPlayerName ();
	}

	/// <summary>
	/// Runs on each name change: the name is saved and also checked as a cheat code.
	/// </summary>
	public void SetPlayerName (string name)
	{
		NameManager.Instance.SetPlayerName (name);
		DebugManager.Instance.CheckCheatCode(name);
	}

	/// <summary>
	/// An empty name is replaced by the localized "PLAYER" text, written back into the field, then
	/// saved and checked like a typed name.
	/// </summary>
	public void EndEditPlayerName (string name)
	{
		if (name == string.Empty)
		{
			name = Lean.Localization.LeanLocalization.GetTranslationText("PLAYER");

			references.NameField.text = name;

			NameManager.Instance.SetPlayerName (name);
			DebugManager.Instance.CheckCheatCode(name);
		}
	}

	/// <summary>
	/// Example: with BaseBestBarFill 0.115 and a best of 50, remainingFill is 0.885 and both bars
	/// fill to 0.115 + 0.5 * 0.885 = 0.5575. A best of 0 leaves only the base share.
	/// </summary>
	public void SetBestScore (float bestScore)
	{
		references.BestScoreText.text = bestScore.ToString("F2") + "%";
		float remainingFill = 1f - references.BaseBestBarFill;
        references.BestBar.fillAmount = references.BaseBestBarFill + (bestScore / 100f) * remainingFill;
        references.BestBarShadow.fillAmount = references.BaseBestBarFill + (bestScore / 100f) * remainingFill;
	}

	/// <summary>
	/// Clears old slots, freeing their textures, then adds one slot per saved path. The reversed
	/// copy puts the newest screenshot first.
	/// </summary>
	public void ShowPokedex()
	{
		references.Pokedex.SetActive(true);

		// Destroy is deferred to the end of the frame, so childCount and the indices stay stable
		// while this loop runs.
		for (int i = 0; i < references.PokedexContent.childCount; i++)
		{
			DestroyPicture(references.PokedexContent.GetChild(i));
			Destroy(references.PokedexContent.GetChild(i).gameObject);
		}
		
		List<string> shapes = new List<string>(_screenItems.ScreenshotPaths);
		shapes.Reverse();

		foreach (string path in shapes)
		{
			GameObject newSlot = Instantiate(references.PokedexSlot);
			newSlot.transform.SetParent(references.PokedexContent);
			newSlot.transform.localPosition = new Vector3(newSlot.transform.localPosition.x, newSlot.transform.localPosition.y, 0f);
			newSlot.transform.localScale = Vector3.one;
            newSlot.transform.GetChild(0).GetComponent<Image>().sprite = LoadSprite(path);
		}
	}

	/// <summary>
	/// Turns a relative screenshot path into a sprite. LoadImage resizes the 1x1 placeholder to the
	/// PNG's size, and the pivot is the centre. It returns null when the file is gone.
	/// </summary>
	Sprite LoadSprite(string path)
    {
		path = Application.persistentDataPath + path;

        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if (File.Exists(path))
        {
             byte[] bytes = File.ReadAllBytes(path);
             Texture2D texture = new Texture2D(1, 1);
             texture.LoadImage(bytes);
             Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
             return sprite;
        }

        return null;
    }

	// The picture's sprite and texture were made by LoadSprite
	void DestroyPicture(Transform slot)
	{
		Sprite sprite = slot.GetChild(0).GetComponent<Image>().sprite;
		if (sprite == null)
			return;
		Destroy(sprite.texture);
		Destroy(sprite);
	}

	/// <summary>
	/// Same cleanup as ShowPokedex, so the loaded textures do not outlive the panel.
	/// </summary>
	public void HidePokedex()
	{
		references.Pokedex.SetActive(false);

		for (int i = 0; i < references.PokedexContent.childCount; i++)
		{
			DestroyPicture(references.PokedexContent.GetChild(i));
			Destroy(references.PokedexContent.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// Lock states are recomputed before the list becomes visible.
	/// </summary>
	public void ShowLevelList()
	{
		UpdateSelectedLevel();
		
		references.LevelList.SetActive(true);
	}

	public void HideLevelList()
	{
		references.LevelList.SetActive(false);
	}

	/// <summary>
	/// Level 0 is always unlocked; any other level i unlocks once level i - 1 has a best of at
	/// least 25. Example: a best of 24.9 on level 2 keeps level 3 locked, and 25.0 unlocks it.
	/// </summary>
	public void UpdateSelectedLevel()
	{
		int i = 0;
		foreach (LevelListSlot levelListSlot in _levelListSlots)
		{
			if (i == 0)
			{
				levelListSlot.Unlocked = true;
			}
			else
			{
				if (LevelManager.Instance.GetBestForLevel(i - 1) >= 25f)
				{
					levelListSlot.Unlocked = true;
				}
				else
				{
					levelListSlot.Unlocked = false;
				}
			}

			levelListSlot.UpdateData();

			i++;
		}
	}

	/// <summary>
	/// Slides the pop-up from y -450 to 0 over 0.3 s and keeps its button disabled until the slide
	/// ends. Clearing NextLevel stops Home from showing it again.
	/// </summary>
	public void ShowMapUnlock (LevelData level)
	{
		references.MapUnlockPanel.SetActive(true);

		references.MapUnlockPopUp.GetComponent<RectTransform>().anchoredPosition = new Vector2 (references.MapUnlockPopUp.GetComponent<RectTransform>().anchoredPosition.x, -450);
		references.MapUnlockLogo.sprite = level.m_LevelIcon;
		references.MapUnlockButton.interactable = false;
		references.MapUnlockPopUp.GetComponent<RectTransform>().DOAnchorPosY(0f, 0.3f).SetEase(Ease.InBack).OnComplete(
			() =>
			{		
				references.MapUnlockButton.interactable = true;
			}
		);

		LevelManager.Instance.NextLevel = null;
	}

	/// <summary>
	/// The pop-up slides out to y 450 and the panel is deactivated only when the slide completes.
	/// SelectNextLevel runs at once, without waiting for the tween.
	/// </summary>
	public void HideMapUnlock()
	{
		references.MapUnlockButton.interactable = false;
		references.MapUnlockPopUp.GetComponent<RectTransform>().DOAnchorPosY(450f, 0.3f).SetEase(Ease.InBack).OnComplete(
			() =>
			{
				references.MapUnlockPanel.SetActive(false);
			}
		);

		LevelManager.Instance.SelectNextLevel();
	}

	public void SetSelectedLevelIcon(Sprite icon)
	{
		references.MapIcon.sprite = icon;
	}

	/// <summary>
	/// Enters the skin menu: it hides home widgets, turns off shadows on the background plane, and
	/// slides the side groups to anchor 0 with their pivots flipped outward. It fades the
	/// play-button images to 0 and deactivates BottomElements when each fade completes.
	/// </summary>
	public void ShowSkins ()
	{
		VoodooSauce.HideCrossPromo ();

		references.SkinMenu.SetActive(true);
		references.SkinButton.SetActive(false);
		references.SkinContainer.SetActive(false);
		references.CoinsCounterContainer.SetActive(false);

		references.BackgroundPlane.receiveShadows = false;

		references.LeftElements.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.15f);
		references.LeftElements.GetComponent<RectTransform>().DOPivotX(1f, 0.15f);

		references.RightElements.GetComponent<RectTransform>().DOAnchorPosX(0f, 0.15f);
		references.RightElements.GetComponent<RectTransform>().DOPivotX(0f, 0.15f);


		foreach (Image image in references.PlayButtonImages)
		{
			// Only the first recorded alpha is kept, so a repeat call during a fade does not
			// overwrite it with a partial value.
			if (!_playButtonAlphas.ContainsKey(image))
			{
				_playButtonAlphas.Add(image, image.color.a);
			}

			image.DOFade(0f, 0.15f).OnComplete(
				() =>
				{
					references.BottomElements.SetActive(false);
				}
			);
		}
	}

	/// <summary>
	/// Reverses ShowSkins. Side groups return to x 35 and -35 with a centred pivot, and coins
	/// reappear only in coin mode. It relies on ShowSkins having recorded an alpha for every
	/// play-button image.
	/// </summary>
	public void HideSkin ()
	{
		VoodooSauce.ShowCrossPromo (null, null);

		references.SkinMenu.SetActive(false);
		references.BottomElements.SetActive(true);
		references.SkinButton.SetActive(true);
		references.SkinContainer.SetActive(true);

		if (GameManager.instance.EnableCoins)
		{
			references.CoinsCounterContainer.SetActive(true);
		}

		references.BackgroundPlane.receiveShadows = true;

		references.LeftElements.GetComponent<RectTransform>().DOAnchorPosX(35f, 0.15f);
		references.LeftElements.GetComponent<RectTransform>().DOPivotX(0.5f, 0.15f);
		references.RightElements.GetComponent<RectTransform>().DOAnchorPosX(-35f, 0.15f);
		references.RightElements.GetComponent<RectTransform>().DOPivotX(0.5f, 0.15f);

		foreach (Image image in references.PlayButtonImages)
		{
			image.DOFade(_playButtonAlphas[image], 0.15f);
		}
	}

	public void UpdateCoins (int nb)
	{
		references.CoinsCounter.text = nb.ToString();
	}

	/// <summary>
	/// Fills the ranking rows from ZoneManager's sorted list, leader first. A row's bar length is
	/// its share of the leader's score minus 0.3 per rank step; for example, a second place on 30
	/// against a leader on 40 gets 0.75 - 0.3 = 0.45. Unused rows are hidden. The player with
	/// OwnerID 1 gets the extra row only when no shown row holds them.
	/// </summary>
	public void UpdateRanking()
	{
		List<Player> players = ZoneManager.instance.GetSortedPlayerList();

		if (players.Count == 0)
		{
			return;
		}

		float maxScore = players[0].ZonePercent;

		bool localPlayerIsInTopFive = false;

		// Stops at the shorter of the row array and the player list.
		for (int i = 0; i < references.rankingElements.Length && i < players.Count; i++)
		{
            Player p = players[i];
			references.rankingElements[i].SetDisplay(true);
			references.rankingElements[i].Set (p.ZonePercent, p.PlayerName, i + 1, 
				(p.ZonePercent / maxScore) - (0.3f * i));
			references.rankingElements[i].SetBarColor (p.PlayerZone.Color, p.PlayerZone.ShadowColor, p.PlayerZone.ScoreColor);

			if (p.OwnerID == 1)
			{
				localPlayerIsInTopFive = true;
			}
		}

		for(int i = players.Count; i < references.rankingElements.Length; i++)
		{
			references.rankingElements[i].SetDisplay(false);
		}

		if (!localPlayerIsInTopFive)
		{
			for(int i = 0; i < players.Count; i++)
			{
				Player p = players[i];

				if (p.OwnerID == 1)
				{
					references.localPlayerRanking.SetDisplay(true);
					references.localPlayerRanking.Set (p.ZonePercent, p.PlayerName, i + 1, 
					(p.ZonePercent / maxScore) - (0.3f * i));
					references.localPlayerRanking.SetBarColor (p.PlayerZone.Color, p.PlayerZone.ShadowColor, p.PlayerZone.ScoreColor);
					break;
				}
			}
		}
		else
		{
			references.localPlayerRanking.SetDisplay(false);
		}
	}

	/// <summary>
	/// Example: with GameBestBarFill 0.383, score 10 and best 40, the ratio 0.25 is raised to the
	/// 0.35 floor, giving fill 0.35 * 0.617 + 0.383 = 0.599. The text moves to -650 * (1 - 0.599) -
	/// 5, about -265.7. A score above best pushes fill past 1, and Min keeps the text at -5.
	/// </summary>
	public void UpdateScore (float score)
	{
		references.GameScoreText.text = score.ToString("F2") + "%";

		// With no best score yet, the bar is shown full and the text sits at the origin.
		if (GameManager.instance.BestScore <= 0)
		{
			references.GameBestBar.fillAmount = 1f;
			references.GameBestBarshadow.fillAmount = 1f;
            references.GameScoreText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,0);
		}
		else
		{
			float remainingFill = 1f - references.GameBestBarFill;
			float fillValue = Mathf.Max(score / GameManager.instance.BestScore, 0.35f) * remainingFill + references.GameBestBarFill;
			references.GameBestBar.DOFillAmount(fillValue, 0.2f);
			references.GameBestBarshadow.DOFillAmount(fillValue, 0.2f);
            references.GameScoreText.GetComponent<RectTransform>().DOAnchorPosX((-650) * (1f - Mathf.Min(fillValue, 1f)) - 5, 0.2f);
		}

		references.GameBestScore.text = Lean.Localization.LeanLocalization.GetTranslationText("BEST") + " " + GameManager.instance.BestScore.ToString("F2") + "%";
	}

	public void UpdateKillCount (int killCount)
	{
		references.KillText.text = "x" + killCount;
	}

	/// <summary>
	/// Feedbacks spawn under the Game root only when EnableFeedbacks is set, and are tracked in
	/// _visualFeedbacks.
	/// </summary>
	public void PlayFeedback (string text, Color color)
	{
		if (GameManager.instance.EnableFeedbacks)
		{
			VisualFeedback visualFeedback = Instantiate (references.FeedbackPrefab, references.Game.transform);
			_visualFeedbacks.Add(visualFeedback);
			visualFeedback.Pop (text, color);
		}
	}

	public void RemoveFeedBack (VisualFeedback feedback)
	{
		if (_visualFeedbacks.Contains(feedback))
		{
			_visualFeedbacks.Remove(feedback);
		}
	}

	/// <summary>
	/// In coin mode it rewards coins for score and kills, shows the parts and their total, and adds
	/// the total to the player's coins. It then writes the score texts and sets the bar fill to
	/// endScore / 100, so 37.5 fills 0.375.
	/// </summary>
	public void SetGameOverScore (float endScore, int kill)
	{
		if (GameManager.instance.EnableCoins)
		{
			references.GameOverScoreText = references.CoinsGameOverScoreText;
			references.GameOverScoreShadowText = references.CoinsGameOverScoreShadowText;
			references.GameOverScoreBar = references.CoinsGameOverScoreBar;
			references.GameOverScoreBarShadow = references.CoinsGameOverScoreBarShadow;

			int coinsReward = GameManager.instance.GetCoinsRewardFromScore(endScore);
			int coinsFromKill = GameManager.instance.GetCoinsRewardFromKill(kill);

			references.CoinsRewardScore.text = coinsReward.ToString();
			references.CoinsRewardKill.text = coinsFromKill.ToString();
			references.CoinsRewardTotal.text = (coinsReward + coinsFromKill).ToString();

			int coinsWin = (coinsReward + coinsFromKill);

			GameManager.instance.AddCoins(coinsWin);

			references.CoinsGameOverScoreTextRecap.text = endScore.ToString("F2") + "%";
		}

		if (references.GameOverScoreText != null)
		{
			references.GameOverScoreText.text = endScore.ToString("F2") + "%";
			references.GameOverScoreShadowText.text = endScore.ToString("F2") + "%";
			references.GameOverBestScoreText.text = GameManager.instance.BestScore.ToString("F2") + "%";
			references.GameOverScoreBar.fillAmount = endScore / 100f;
			references.GameOverScoreBarShadow.fillAmount = endScore / 100f;
		}
	}

	/// <summary>
	/// Places the end zone in front of the game-over camera: it is offset by the collider centre
	/// and pushed 50 units forward. The orthographic size is 1.5 times the larger side, so a 20 x
	/// 10 zone gives 30. A taller zone is raised by height / 1.3, any other by its full height. The
	/// zone is then unparented, keeping its world position.
	/// </summary>
	public void SetEndZone ()
	{
		if (references.EndZone != null)
		{
			references.EndZone.gameObject.layer = 8;
			references.EndZone.GetComponent<EndGameZone>().ShadowMesh.gameObject.layer = 8;
			references.EndZone.transform.SetParent(references.GameOverCamera.transform);
			references.EndZone.transform.localPosition = -references.EndZone.GetComponent<BoxCollider>().center + Vector3.forward * 50f;
			
			float orthoSize;
			
			orthoSize = Mathf.Max(references.EndZone.GetComponent<BoxCollider>().size.x, references.EndZone.GetComponent<BoxCollider>().size.y);

			references.GameOverCamera.GetComponent<Camera>().orthographicSize = orthoSize * 1.5f;

			if (references.EndZone.GetComponent<BoxCollider>().size.y > references.EndZone.GetComponent<BoxCollider>().size.x)
			{
				references.EndZone.transform.localPosition += Vector3.up * references.EndZone.GetComponent<BoxCollider>().size.y / 1.3f;
				_zoneLargerThanTaller = false;
			}
			else
			{
				references.EndZone.transform.localPosition += Vector3.up * references.EndZone.GetComponent<BoxCollider>().size.y;
				_zoneLargerThanTaller = true;
			}
			references.EndZone.transform.SetParent(null);
		}
	}

	/// <summary>
	/// Builds an absolute PNG path stamped with the size and the current time to the second,
	/// creating the screenshots folder if it is missing.
	/// </summary>
	public static string ScreenShotName(int width, int height)
	{
		string strPath = string.Format("{0}/screenshots/screen_{1}x{2}_{3}.png", Application.persistentDataPath, width, height, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

		string dir = string.Format("{0}/screenshots", Application.persistentDataPath);
		if (!System.IO.Directory.Exists(dir))
		{
			System.IO.Directory.CreateDirectory(dir);
		}

		return strPath;
	}

	/// <summary>
	/// Same name pattern as ScreenShotName, but relative to the persistent data path.
	/// </summary>
	public static string ScreenShotShortName(int width, int height)
	{
		string strPath = string.Format("/screenshots/screen_{0}x{1}_{2}.png", width, height, System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));

		return strPath;
	}

	// EXECUTE THIS METHOD TO TAKE A SCREENSHOT OF THE CURRENT PLAYER'S ENDING ZONE
	public void TakeEndShapeScreenshot()
	{
		// Parented to the camera so the local y of minus the collider centre puts the zone on the
		// camera's axis; pos is restored at the end.
		references.EndZone.transform.SetParent(references.GameOverCamera.transform);
		var pos = references.EndZone.transform.localPosition;
		references.EndZone.transform.localPosition = new Vector3(pos.x, -references.EndZone.GetComponent<BoxCollider>().center.y, pos.z);

		// Renders at half the screen resolution and reads a centred square whose side is the
		// width. Example: a 1080x2340 screen gives 540x1170, a 540 square, and a y offset of 585 -
		// 270 = 315.
		int resWidth = (Screen.width / 2);
		int resHeight = (Screen.height / 2);
		int squareSize = resWidth;
		int screenSize = squareSize;

		Camera orthoCamera = references.GameOverCamera.GetComponent<Camera>();
		RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
		orthoCamera.targetTexture = rt;
		Texture2D screenShot = new Texture2D(screenSize, screenSize, TextureFormat.ARGB32, false);
	
		orthoCamera.Render();
		RenderTexture.active = rt;
        screenShot.ReadPixels(new Rect(0f, resHeight / 2 - resWidth / 2, resWidth, resWidth), 0, 0);

		// The camera target and active render texture are reset before rt is destroyed, so no
		// reference to it is left.
		orthoCamera.targetTexture = null;
		RenderTexture.active = null;
		Destroy(rt);

		byte[] bytes = screenShot.EncodeToPNG();
		Destroy(screenShot);
		string filename = ScreenShotName(screenSize, screenSize);
		System.IO.File.WriteAllBytes(filename, bytes);
		Debug.Log(string.Format("Took screenshot to: {0}", filename));

		// Only the part after the persistent data path is stored, and LoadSprite adds it back.
		string shortFilename = filename.Substring(Application.persistentDataPath.Length);
		_screenItems.ScreenshotPaths.Add(shortFilename);

		// Past MaxScreenshotNumber, the oldest entry at index 0 is deleted from disk when its file
		// exists, and is always removed from the list.
		if (_screenItems.ScreenshotPaths.Count > MaxScreenshotNumber)
		{
			if (!string.IsNullOrEmpty(Application.persistentDataPath + _screenItems.ScreenshotPaths[0]) && System.IO.File.Exists(Application.persistentDataPath + _screenItems.ScreenshotPaths[0]))
			{
				System.IO.File.Delete(Application.persistentDataPath + _screenItems.ScreenshotPaths[0]);
			}
			_screenItems.ScreenshotPaths.RemoveAt(0);
		}

		// Persisted after every capture so the gallery survives restarts.
		PlayerPrefs.SetString("screenshotPaths", JsonUtility.ToJson(_screenItems));

		references.EndZone.transform.localPosition = pos;
		references.EndZone.transform.SetParent(null);
	}
}
