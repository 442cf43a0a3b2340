/*
 * Level-up pop-up: Dismiss hides it and resets the level text to the localized translation,
 * falling back to "Level {X}" when none is found. Equip equips the stored skin id, then dismisses.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelUpPopup : MonoBehaviour
{
    public Text Level;
    public Image Icon;
    private string _skinId;

    public void SetDatas()
    {
    }

    public void Dismiss()
    {
        gameObject.SetActive(false);

        var txt = Lean.Localization.LeanLocalization.GetTranslationText("_LEVLE_UP_LVL_TXT");
        if (txt != null)
        {
            Level.text = txt;
        }
        else
        {
            Level.text = "Level {X}";
        }
    }

    public void Equip()
    {
        InventoryManager.instance.UseSkin(_skinId);
        Dismiss();
    }
}
