/*
 * Slot for one skin: Refresh shows the tick when this is the current skin, and UseSkin equips the
 * skin only if it is unlocked.
 */
using UnityEngine;

public class SkinSlot : MonoBehaviour
{
    public SkinParameter.Skin skin;
    public GameObject Tick;

    public void Refresh ()
	{
		if (skin.id == InventoryManager.instance.GetCurrentSkin().id)
		{
			Tick.SetActive (true);
		}
		else
		{
			Tick.SetActive (false);
		}
	}

	public void UseSkin ()
	{
		if (skin.unlocked)
		{
			InventoryManager.instance.UseSkin (skin.id);
		}
	}

    private int GetLevel()
    {
        var level = InventoryManager.instance.GetSkinList().IndexOf(skin);
        // IndexOf gives -1 for a skin not in the list, so this returns 0 in that case.
        return level + 1;
    }
}
