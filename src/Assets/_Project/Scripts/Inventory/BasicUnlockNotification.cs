/*
 * Fills the unlock banner with the skin's icon and the description of the achievement whose
 * unlockableSkinId equals the skin id.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicUnlockNotification : MonoBehaviour
{
    public Image IconRenderer;
    public Text Description;
    
    public void Set(SkinParameter.Skin skin)
    {
        IconRenderer.sprite = skin.icon;
        Description.text = AchievementManager.instance.GetAchievementForSkin(skin.id).GetDescription();
    }
}
