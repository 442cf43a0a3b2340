/*
 * Pop-up that shows a spinning 3D copy of a skin. Set clones the skin's prefab under the UI
 * camera's skin container and adds a Rotate component. Close destroys that clone and asks
 * InventoryManager to hide the unlock pop-up.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasicPopUp : MonoBehaviour
{
    public Button closeButton;    
    private GameObject _skin3D;

    // Use this for initialization
    void Start ()
    {
        VoodooSauce.HideCrossPromo();
    }

    public void Set(SkinParameter.Skin skin, bool unlock)
    {
        VoodooSauce.HideCrossPromo();
        _skin3D = Instantiate(skin.skinGo, UIManager.Instance.references.CameraSkinContainer.transform);
        // Removing the handler before adding it keeps repeated Set calls from stacking several
        // Close handlers on the button.
        closeButton.onClick.RemoveListener(Close);
        closeButton.onClick.AddListener(Close);
        var rotateComponent = _skin3D.AddComponent<Rotate>();
        rotateComponent.speed = 50;
        rotateComponent.eulerAngles = new Vector3(0f, 1f, 0f);
    }

    public void Close()
    {
        Destroy(_skin3D);
        VoodooSauce.ShowCrossPromo(null, null);
        InventoryManager.instance.HideUnlockPopUp();
    }
}
