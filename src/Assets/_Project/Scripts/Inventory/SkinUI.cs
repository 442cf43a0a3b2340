/*
 * Shows owned-skin progress as text and a fill bar, refreshed on Start and each time the object is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinUI : MonoBehaviour
{
    public Text skinProgressText;
    public Image skinProgressBar;
    
	// Use this for initialization
	void Start ()
    {
        // Example: 3 owned out of 12 gives "3 / 12" and a fill of 0.25. The float casts keep the
        // ratio from truncating to 0.
        skinProgressText.text = InventoryManager.instance.GetPlayerSkinList().Count.ToString() + " / " + InventoryManager.instance.GetSkinList().Count.ToString();
        skinProgressBar.fillAmount = (float)InventoryManager.instance.GetPlayerSkinList().Count / (float)InventoryManager.instance.GetSkinList().Count;
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    private void OnEnable()
    {
        skinProgressText.text = InventoryManager.instance.GetPlayerSkinList().Count.ToString() + " / " + InventoryManager.instance.GetSkinList().Count.ToString();
        skinProgressBar.fillAmount = (float)InventoryManager.instance.GetPlayerSkinList().Count / (float)InventoryManager.instance.GetSkinList().Count;
    }
}
