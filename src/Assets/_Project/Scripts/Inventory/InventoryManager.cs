/*
 * Keeps the persistent skin inventory and queues unlock announcements. The first instance survives
 * scene loads and builds two lists from the SkinParameter asset: a copy of every skin, and the
 * owned subset, with ownership stored as UNLOCKED_SKIN plus the id in PlayerPrefs. Later instances
 * destroy themselves. UnlockSkin marks a skin owned and passes it to the Unlocker, which by
 * default calls back into SkinUnlocked. On the menu that opens the unlock pop-up or queues the
 * skin; in game it plays a sliding notification, and entering the menu later shows the queued
 * pop-ups one at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class InventoryManager : MonoBehaviour
{
    public static InventoryManager instance;

    public static string UNLOCKED_SKIN = "UNLOCKED_SKIN_";
    public static string CURRENT_SKIN = "CURRENT_SKIN";

    public SkinParameter SkinParameter;
    private List<SkinParameter.Skin> skinList;
    /// <summary>
    /// Holds the same objects as skinList, so a change to a skin's unlocked flag is seen through
    /// both lists.
    /// </summary>
    private List<SkinParameter.Skin> playerSkinList;
    private string defaultSkin;

    public InventoryUnlock Unlocker;

    public bool UseDefaultSkinUnlockHandler;
    public Vector3 SkinUnlockStartPosition;
    public Vector3 SkinUnlockEndPosition;
    public BasicPopUp SkinUnlockPopUp;
    public BasicUnlockNotification SkinUnlockNotification;
    public Vector3 NotificationStartPosition;
    public Vector3 NotificationEndPosition;

    public bool UseDefaultSkinHelpHandler;
    public BasicPopUp SkinHelpPopUp;
    public Vector3 SkinHelpStartPosition;
    public Vector3 SkinHelpEndPosition;

    /// <summary>
    /// showingSkinUnlock guards the notification tween and showingUnlockPopUp guards the pop-up, so
    /// at most one of each is on screen.
    /// </summary>
    private bool showingSkinUnlock;
    private bool showingUnlockPopUp;
    /// <summary>
    /// unlockedSkinList holds skins waiting for a menu pop-up; toShowSkinList holds skins waiting
    /// for an in-game notification.
    /// </summary>
    private List<SkinParameter.Skin> unlockedSkinList = new List<SkinParameter.Skin>();
    private List<SkinParameter.Skin> toShowSkinList = new List<SkinParameter.Skin>();

    public bool IsOnMenu
    {
        get { return isOnMenu; }

        // Setting this to true immediately shows the first pending unlock pop-up, if there is one.
        set
        {
            isOnMenu = value;
            if (isOnMenu) CheckUnlock();
        }
    }
    bool isOnMenu = true;

    void Awake ()
	{
		if (instance == null)
        {
			InitializePlayerDatas();
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy (gameObject);
        }
	}

    void Start()
    {
        if (UseDefaultSkinUnlockHandler)
        {
            SkinUnlockPopUp.GetComponent<RectTransform>().anchoredPosition = SkinUnlockStartPosition;
            SkinUnlockNotification.GetComponent<RectTransform>().anchoredPosition = NotificationStartPosition;
        }

        if (UseDefaultSkinHelpHandler)
        {
            SkinHelpPopUp.GetComponent<RectTransform>().anchoredPosition = SkinHelpStartPosition;
        }
    }

    void InitializePlayerDatas()
	{
        skinList = new List<SkinParameter.Skin>();
        playerSkinList = new List <SkinParameter.Skin> ();
        
        foreach (var skin in SkinParameter.skins)
        {
            // Copying each entry keeps the unlocked changes below off the ScriptableObject asset
            // itself.
            var newSkin = new SkinParameter.Skin(skin);

            skinList.Add(newSkin);

            // A skin is owned if PlayerPrefs has its flag, the asset marks it unlocked, or it is
            // the default; the flag is then written to PlayerPrefs as well.
            if (PlayerPrefs.HasKey(UNLOCKED_SKIN + newSkin.id) || newSkin.unlocked || newSkin.defaultSkin)
            {
                if (newSkin.defaultSkin)
                {
                    defaultSkin = newSkin.id;
                }

                newSkin.unlocked = true;
                playerSkinList.Add(newSkin);
                PlayerPrefs.SetInt(UNLOCKED_SKIN + skin.id, 1);
            }
            else
            {
                newSkin.unlocked = false;
            }
        }

        // With no skin flagged as default, the first asset entry becomes the default, which
        // assumes skins is not empty.
        if (defaultSkin == null || defaultSkin == string.Empty)
        {
            defaultSkin = skinList[0].id;
        }
    }

    public List <SkinParameter.Skin> GetSkinList ()
	{
		return skinList;
	}

	public List <SkinParameter.Skin> GetPlayerSkinList ()
	{
		return playerSkinList;
	}

	public bool HasSkin (string skinId)
	{
		var skin = GetSkin (skinId);
		// GetSkin searches only owned skins, so an unowned id yields null and this returns false.
		return playerSkinList.Contains (skin);
	}

	public void UnlockSkin (string id)
	{
        SkinParameter.Skin skin = null;
        // If ids repeat, the last match wins.
        foreach (var skinItem in skinList)
        {
            if (skinItem.id == id)
            {
                skin = skinItem;
            }
        }

        if (skin != null)
        {
            skin.unlocked = true;
            if (!playerSkinList.Contains (skin))
            {
                playerSkinList.Add(skin);
            }
            PlayerPrefs.SetInt(UNLOCKED_SKIN + skin.id, 1);
            // Unity's bool check treats an unassigned or destroyed Unlocker as false. In that case
            // the announcement is skipped, but the unlock is still saved.
            if (Unlocker)
            {
                Unlocker.SkinUnlocked(skin);
            }
        }
	}

	public void UseSkin (string id)
	{
		foreach (var skin in playerSkinList)
		{
            if (skin.id == id)
            {
                PlayerPrefs.SetString(CURRENT_SKIN, skin.id);

                UIManager.Instance.DisplayHomeSelectedSkin();
            }
		}
        
	}

	public SkinParameter.Skin GetCurrentSkin ()
	{
        // Falls back to defaultSkin when no choice is stored. The result is null if the stored id
        // is not an owned skin.
        return GetSkin(PlayerPrefs.GetString(CURRENT_SKIN, defaultSkin));
	}

	public SkinParameter.Skin GetSkin (string id)
	{
		foreach (var skin in playerSkinList)
		{
			if (skin.id == id)
			{
				return skin;
			}
		}
		return null;
	}

    public void SkinUnlocked(SkinParameter.Skin skin)
    {
        // When coins are enabled, unlocks are saved but no announcement is shown.
        if (GameManager.instance.EnableCoins)
            return;

        if (IsOnMenu)
        {
            // On the menu, clearing toShowSkinList drops notifications queued during play. The new
            // skin is then either shown now or queued behind the open pop-up.
            toShowSkinList.Clear();
            if (showingUnlockPopUp)
            {
                unlockedSkinList.Add(skin);
            }
            else
            {
                ShowUnlockPopup(skin);
            }
        }
        else
        {
            // In game, each unlock is also queued for a menu pop-up, so it is shown again once the
            // menu is reached.
            unlockedSkinList.Add(skin);
            if (!showingSkinUnlock)
            {
                ShowNotification(skin);
            }
            else
            {
                toShowSkinList.Add(skin);
            }
        }
    }

    public void SkinHelp(SkinParameter.Skin skin)
    {
        SkinHelpPopUp.GetComponent<RectTransform>().anchoredPosition = SkinHelpStartPosition;
        SkinHelpPopUp.Set(skin, false);
        SkinHelpPopUp.gameObject.SetActive(true);

        SkinHelpPopUp.GetComponent<RectTransform>().DOAnchorPos(SkinHelpEndPosition, .3f)
            .SetEase(Ease.OutBack);
    }

    public void HideHelpPopUp()
    {
        SkinHelpPopUp.GetComponent<RectTransform>().DOAnchorPos(SkinHelpStartPosition, .3f)
            .SetEase(Ease.OutBack)
            .OnComplete(() =>
            {
                SkinHelpPopUp.gameObject.SetActive(false);
            });
    }

    void CheckUnlock()
    {
        // Only the head of the queue is shown. HideUnlockPopUp calls back here, so pending skins
        // appear one per close, in unlock order.
        if (unlockedSkinList.Count > 0 && !showingUnlockPopUp)
        {
            ShowUnlockPopup(unlockedSkinList[0]);
            unlockedSkinList.RemoveAt(0);
        }
    }

    void ShowNotification(SkinParameter.Skin skin)
    {
        SkinUnlockNotification.gameObject.SetActive(true);
        SkinUnlockNotification.GetComponent<RectTransform>().anchoredPosition = NotificationStartPosition;
        if (!showingSkinUnlock)
        {
            showingSkinUnlock = true;
            SkinUnlockNotification.Set(skin);

            // Timeline: 0.3 s slide in, a 2 s hold, then 0.3 s slide out. On completion, the next
            // queued skin plays only if still in game.
            var sequence = DOTween.Sequence();
            sequence.Append(SkinUnlockNotification.GetComponent<RectTransform>().DOAnchorPos(NotificationEndPosition, .3f))
                .AppendInterval(2f)
                .Append(SkinUnlockNotification.GetComponent<RectTransform>().DOAnchorPos(NotificationStartPosition, .3f))
                .OnComplete(() =>
                {
                    showingSkinUnlock = false;
                    SkinUnlockNotification.gameObject.SetActive(false);

                    if (toShowSkinList.Count > 0 && !isOnMenu)
                    {
                        ShowNotification(toShowSkinList[0]);
                        toShowSkinList.RemoveAt(0);
                    }
                });
        }
    }

    void ShowUnlockPopup(SkinParameter.Skin skin)
    {
        SkinUnlockPopUp.gameObject.SetActive(true);
        showingUnlockPopUp = true;
        SkinUnlockPopUp.Set(skin, true);
    }

    public void HideUnlockPopUp()
    {
        SkinUnlockPopUp.gameObject.SetActive(false);
        // The flag is cleared before CheckUnlock so the next queued skin can open.
        showingUnlockPopUp = false;
        if (isOnMenu)
        {
            CheckUnlock();
        }
    }
}
