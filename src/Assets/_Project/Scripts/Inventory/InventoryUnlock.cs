/*
 * Default unlock handler that forwards each unlocked skin to InventoryManager.SkinUnlocked;
 * subclasses can override it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryUnlock : MonoBehaviour
{
    public virtual void SkinUnlocked(SkinParameter.Skin skin)
    {
        InventoryManager.instance.SkinUnlocked(skin);
    }
}
