/*
 * ScriptableObject asset listing every skin with its id, prefab, icons, price, and default and
 * unlocked flags; InventoryManager copies each entry at start-up.
 */
using UnityEngine;

public class SkinParameter : ScriptableObject
{
    public Skin[] skins;

    [System.Serializable]
    public class Skin
    {
        public bool defaultSkin;
        public bool unlocked;
        public string id;
        public GameObject skinGo;
        public Sprite icon;
        public Sprite lockedIcon;
        public int price;

        /// <summary>
        /// Copies field by field. The prefab and sprite references are shared, so only the flags,
        /// id and price become independent.
        /// </summary>
        public Skin (Skin other)
        {
            this.defaultSkin = other.defaultSkin;
            this.unlocked = other.unlocked;
            this.id = other.id;
            this.skinGo = other.skinGo;
            this.icon = other.icon;
            this.lockedIcon = other.lockedIcon;
            this.price = other.price;
        }

        public Skin (bool newDefaultSkin, bool newUnlocked, string newId, GameObject newGo, Sprite newIcon, Sprite newLockedIcon, int newPrice)
        {
            this.defaultSkin = newDefaultSkin;
            this.unlocked = newUnlocked;
            this.id = newId;
            this.skinGo = newGo;
            this.icon = newIcon;
            this.lockedIcon = newLockedIcon;
            this.price = newPrice;
        }
    }
}
