/*
 * Shows a skin's icon on a sprite renderer.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicUnlockPopUp : MonoBehaviour
{
    public SpriteRenderer IconRenderer;

    public void Set(SkinParameter.Skin skin)
    {
        IconRenderer.sprite = skin.icon;
    }
}
