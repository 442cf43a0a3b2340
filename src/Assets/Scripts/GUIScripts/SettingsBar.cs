/*
 * Opens and closes the settings panel and labels vibration ON or OFF. ToggleVibration displays
 * whatever bool GameManager.SetVibration returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsBar : MonoBehaviour
{
    [System.Serializable]
    public class EditorReferences
    {
        public GameObject Settings;
        public Button PolicyButton;
        public Image PolicyImage;
        public Text VibrationText;
    }

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    public void ShowSettings()
    {
        references.Settings.SetActive(true);
        // The label is refreshed each time the panel opens, so it matches the current setting.
        ShowVibration(GameManager.instance.Vibrations);
    }

    public void HideSettings()
    {
        references.Settings.SetActive(false);
    }

    public void ToggleVibration()
    {
        ShowVibration(GameManager.instance.SetVibration());
    }

    private void ShowVibration(bool on)
    {
        references.VibrationText.text = on ? "ON" : "OFF";
    }
}
