/*
 * One slot of the level list. Level, Index and Unlocked must be set before use. SetData shows the
 * icon and number, UpdateData shows the lock, tint and best score, and Select makes an unlocked
 * level current and closes the list.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelListSlot : MonoBehaviour
{
    public Image Icon;
    public Text Number;
    public Text BestScore;
    public GameObject Lock;

    [HideInInspector]
    public LevelData Level;
    [HideInInspector]
    public int Index;
    [HideInInspector]
    public bool Unlocked;

    public void SetData()
    {
        Icon.sprite = Level.m_LevelIcon;
        // The displayed number is 1-based: Index 0 shows "1".
        Number.text = (Index + 1).ToString();
    }

    public void UpdateData()
    {
        Lock.SetActive(!Unlocked);
        Icon.color = Unlocked ? Color.white : Color.gray;
        // Uses two decimals, so a best of 37.5 shows as "37.50%".
        BestScore.text = LevelManager.Instance.GetBestForLevel(Index).ToString("F2") + "%";
    }

    public void Select()
    {
        if (!Unlocked)
            return;
        LevelManager.Instance.SetCurrentLevel(Index);
        UIManager.Instance.HideLevelList();
    }
}
