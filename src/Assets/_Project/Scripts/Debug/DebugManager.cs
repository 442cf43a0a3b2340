/*
 * Runs an in-game test panel that stays hidden until CheckCheatCode gets a matching string. Once
 * shown, it lets a tester switch A/B cohort, player color, enemy, crown and UI toggles, background
 * and playground colors, and camera settings at runtime. EnableTestMode fills the cohort and color
 * dropdowns from the SDK settings asset and ColorManager. Init then copies the current colors and
 * camera values into the input fields. The CALLBACK_ methods write edited values back into
 * GameManager, Playground, ColorManager, the camera and PlayerPrefs. The A/B callback relies on
 * _voodooSettings, which only EnableTestMode loads.
 */
using System;
using System.Collections.Generic;
using CnControls;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Voodoo.Sauce.Internal;

public class DebugManager : MonoBehaviour
{
    public static DebugManager Instance;
    /// <summary>
    /// Scene references assigned in the Inspector. Every field is used directly with no null check,
    /// so all of them must be filled.
    /// </summary>
    [Serializable]
    public class EditorReferences
    {
        public GameObject testModeWindow;
        public GameObject testModeMainPanel;
        public CanvasGroup testModeToggleDisplay;

        [Header("Camera")]
        public Camera Cam;

        [Header("Colors")]
        public InputField textColorBackgroundTop;
        public Image imageColorBackgroundTop;
        public InputField textColorBackgroundMid;
        public Image imageColorBackgroundMid;
        public InputField textColorBackgroundBot;
        public Image imageColorBackgroundBot;
        public InputField textColorPlayground;
        public Image imageColorPlayground;
        public InputField textColorPlaygroundShadow;
        public Image imageColorPlaygroundShadow;
        public Dropdown playerColorDropdown;

        [Header("AB Tests")]
        public Dropdown abTestDropDown;

        [Header("Joystick")]
        public SimpleJoystick joystick;
        public Image imageJoystick;
        public Image imageStick;

        [Header("Camera")]
        public InputField textCamOffsetX;
        public InputField textCamOffsetY;
        public InputField textCamOffsetZ;

        public InputField textCamRotationX;
        public InputField textCamRotationY;
        public InputField textCamRotationZ;

        public InputField textCamSizeMin;
        public InputField textCamSizeMax;
    }

    [SerializeField]
    public EditorReferences references = new EditorReferences();

    bool _testModeEnabled = false;
    public bool TestModeEnabled { get { return _testModeEnabled; } }

    string _cheatCode = string.Empty;

    /// <summary>
    /// Whether the main panel is visible. EnableTestMode sets it to true and the toggle button
    /// flips it.
    /// </summary>
    bool _isShown = false;

    private VoodooSettings _voodooSettings;

    /// <summary>
    /// Cohort stored under PrefsCohort when the dropdown's "None" option is chosen.
    /// </summary>
    private const string CohortDefault = "Control";
    private const string PrefsCohort = "VoodooSauce_Cohort";

    void Awake()
    {
        Instance = this;

        // The window starts hidden, and only EnableTestMode shows it.
        references.testModeWindow.SetActive(false);
    }

    void Start()
    {
        // An aspect below 0.5 means a screen more than twice as tall as it is wide. For example,
        // 1080x2340 gives about 0.46, and the panel is then shrunk to 80%.
        if(Camera.main.aspect < 0.5f) references.testModeMainPanel.transform.localScale = Vector3.one * 0.8f;
    }

    public bool CheckCheatCode(string str)
    {
        // A match opens test mode. The method returns false whether or not the string matched.
        if(str == "V00d00Debug2018")
        {
            EnableTestMode();
        }

        return false;
    }

    void EnableTestMode()
    {
        references.testModeWindow.SetActive(true);
        _testModeEnabled = true;
        _isShown = true;

        // Settings asset loaded from a Resources folder. Its RunningABTests list fixes both the
        // dropdown order here and the lookup in CALLBACK_EVENT_OnABTestGroupChanged.
        _voodooSettings = Resources.Load<VoodooSettings>("VoodooSettings");

        string currentAbGroup = VoodooSauce.GetPlayerCohort();

        List<string> trackingCoherts = new List<string>();
        trackingCoherts.AddRange(_voodooSettings.RunningABTests);

        // Option 0 is "None", so each cohort sits one place after its list index.
        List<Dropdown.OptionData> abGroups = new List<Dropdown.OptionData>();
        abGroups.Add(new Dropdown.OptionData("None"));
        foreach (string cohort in trackingCoherts)
        {
            abGroups.Add(new Dropdown.OptionData(cohort));
        }

        references.abTestDropDown.AddOptions(abGroups);

        // Maps the current cohort to a dropdown value. Not found (-1) selects "None", while a
        // cohort at list index 2 selects value 3.
        int abTestGroupIndex = trackingCoherts.FindIndex(s => s == currentAbGroup);

        if(abTestGroupIndex == -1)
            references.abTestDropDown.value = 0;
        else
            references.abTestDropDown.value = abTestGroupIndex + 1;


        List<int> colorsIndex = ColorManager.Instance.GetPossibleColorIndexes();
        foreach (int index in colorsIndex)
        {
            // A 1x1 texture filled with the slot color becomes the option's swatch sprite. The
            // label is the six-digit hex RGB string with no leading #.
            Texture2D icon = new Texture2D(1, 1);
            Color[] textColors = icon.GetPixels();
            for (int j = 0; j < textColors.Length; j++)
            {
                textColors[j] = ColorManager.Instance.GetColorForIndex(index);
            }
            icon.SetPixels(textColors);
            icon.Apply();
            Dropdown.OptionData option = new Dropdown.OptionData(ColorUtility.ToHtmlStringRGB(ColorManager.Instance.GetColorForIndex(index)), Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0, 0)));
            references.playerColorDropdown.options.Add(option);
        }

        // GetPossibleColorIndexes lists slots in order, so the position found equals the slot
        // index, and colorIndex can go straight to GetColorForIndex.
        int colorIndex = colorsIndex.IndexOf(ColorManager.Instance.PlayerColorIndex);
        references.playerColorDropdown.value = colorIndex;
        references.playerColorDropdown.GetComponent<Image>().color = ColorManager.Instance.GetColorForIndex(colorIndex);

        // For the test session, premium is switched on when it is off and cross promotion is
        // hidden.
        if (!VoodooSauce.IsPremium()) VoodooSauce.EnablePremium();
        VoodooSauce.HideCrossPromo();

        Init();
    }

    public void CALLBACK_BUTTON_ToggleDebugMode()
    {
        // Only the main panel is deactivated. The toggle display stays active and its alpha just
        // goes to 0 or 1.
        _isShown = !_isShown;
        references.testModeMainPanel.SetActive(_isShown);
        references.testModeToggleDisplay.alpha = (_isShown) ? 1 : 0;
    }

    public void CALLBACK_EVENT_OnABTestGroupChanged(int group)
    {
        // Reverses the mapping built in EnableTestMode: value 0 stores the default cohort, and
        // value n stores RunningABTests[n - 1]. The choice is saved to PlayerPrefs before
        // FeatureManager is reset.
        if (group == 0)
        {
            PlayerPrefs.SetString(PrefsCohort, CohortDefault);
        }
        else
        {
            PlayerPrefs.SetString(PrefsCohort, _voodooSettings.RunningABTests[group - 1]);
        }
        PlayerPrefs.Save();

        FeatureManager.instance.Reset();
    }

    public void CALLBACK_EVENT_OnPlayerColorChanged(int index)
    {
        references.playerColorDropdown.GetComponent<Image>().color = ColorManager.Instance.GetColorForIndex(index);
        ColorManager.Instance.SetPlayerSpecificColor(index);
        UIManager.Instance.UpdateHomeCubeColor();
    }

    public void CALLBACK_TOGGLE_ToggleDisableEnemies(bool b)
    {
        if(b)
        {
            // Disabling enemies sets the player count to 1 and kills every listed player at once.
            // Turning the toggle off sets the count back to 14 but kills nobody.
            GameManager.instance.NbPlayers = 1;
            foreach (Player player in ZoneManager.instance.Players)
            {
                player.Die(true);
            }
        }
        else
        {
            GameManager.instance.NbPlayers = 14;
        }
        
    }

    public void CALLBACK_TOGGLE_ToggleDisableCrown(bool b)
    {
        GameManager.instance.CrownDisabled = b;
    }

    public void CALLBACK_TOGGLE_ToggleHideUI(bool b)
    {
        GameManager.instance.HideUI = b;
    }

    public void CALLBACK_TOGGLE_ToggleHidePlayer(bool b)
    {
        GameManager.instance.HidePlayer = b;
    }

    public void CALLBACK_TOGGLE_ToggleHidePseudos(bool b)
    {
        GameManager.instance.HidePseudos = b;
    }

    public void CALLBACK_TOGGLE_ToggleForceCrownOnPlayer(bool b)
    {
        GameManager.instance.ForceCrownOnPlayer = b;
    }

    public void CALLBACK_TOGGLE_ToggleShowJoystick(bool b)
    {
        // One flag sets HideOnRelease and shows or hides both joystick images.
        references.joystick.HideOnRelease = b;
        references.imageJoystick.gameObject.SetActive(b);
        references.imageStick.gameObject.SetActive(b);
    }

    public void CALLBACK_TOGGLE_ToggleDesactiveCamVignette(bool b)
    {
        // The toggle means "disable", so its value is inverted. The change is made on the
        // post-processing profile, not on the camera itself.
        references.Cam.GetComponent<PostProcessingBehaviour>().profile.vignette.enabled = !b;
    }

    public void CALLBACK_BUTTON_ResetGame()
    {
        // Clears every saved preference, including the stored cohort. It then turns the vignette
        // on the profile back on and reloads the active scene by name.
        PlayerPrefs.DeleteAll();
        references.Cam.GetComponent<PostProcessingBehaviour>().profile.vignette.enabled = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void Init()
    {
        // Colors are shown as hex with no #, which is why each text callback below prepends #
        // before parsing. The shader property names here must match the ones those callbacks pass
        // to SetBackgroundColor.
        references.textColorBackgroundTop.text = ColorUtility.ToHtmlStringRGB(GameManager.instance.GetBackgroundColor("_ColorTop"));
        references.textColorBackgroundMid.text = ColorUtility.ToHtmlStringRGB(GameManager.instance.GetBackgroundColor("_ColorMid"));
        references.textColorBackgroundBot.text = ColorUtility.ToHtmlStringRGB(GameManager.instance.GetBackgroundColor("_ColorBot"));

        references.textColorPlayground.text = ColorUtility.ToHtmlStringRGB(Playground.Instance.Color);
        references.textColorPlaygroundShadow.text = ColorUtility.ToHtmlStringRGB(Playground.Instance.ShadowColor);

        // The offset comes from FollowTarget, while rotation is read from the camera transform.
        Vector3 offsetCam = references.Cam.GetComponent<FollowTarget>().references.offset;
        references.textCamOffsetX.text = offsetCam.x.ToString();
        references.textCamOffsetY.text = offsetCam.y.ToString();
        references.textCamOffsetZ.text = offsetCam.z.ToString();

        // eulerAngles are read back within 0 to 360, so a rotation of -10 shows as 350.
        Vector3 rotCam = references.Cam.transform.eulerAngles;
        references.textCamRotationX.text = rotCam.x.ToString();
        references.textCamRotationY.text = rotCam.y.ToString();
        references.textCamRotationZ.text = rotCam.z.ToString();

        references.textCamSizeMin.text = GameManager.instance.CameraMinSize.ToString();
        references.textCamSizeMax.text = GameManager.instance.CameraMaxSize.ToString();
    }

    public void CALLBACK_TEXT_OnColorBackgroundTopChange()
    {
        Color c;
        // The field holds hex with no #, as Init writes it, so # is prepended before parsing. The
        // swatch image and the shader property are both set from the parsed color.
        ColorUtility.TryParseHtmlString("#"+references.textColorBackgroundTop.text, out c);
        references.imageColorBackgroundTop.color = c;

        GameManager.instance.SetBackgroundColor("_ColorTop", c);
    }

    public void CALLBACK_TEXT_OnColorBackgroundMidChange()
    {
        Color c;
        ColorUtility.TryParseHtmlString("#" + references.textColorBackgroundMid.text, out c);
        references.imageColorBackgroundMid.color = c;

        GameManager.instance.SetBackgroundColor("_ColorMid", c);
    }

    public void CALLBACK_TEXT_OnColorBackgroundBotChange()
    {
        Color c;
        ColorUtility.TryParseHtmlString("#" + references.textColorBackgroundBot.text, out c);
        references.imageColorBackgroundBot.color = c;

        GameManager.instance.SetBackgroundColor("_ColorBot", c);
    }

    public void CALLBACK_TEXT_OnColorPlaygroundChange()
    {
        Color c;
        ColorUtility.TryParseHtmlString("#" + references.textColorPlayground.text, out c);
        // The chained assignment stores the color on Playground first, and SetColor then applies
        // that stored value.
        references.imageColorPlayground.color = Playground.Instance.Color = c;

        Playground.Instance.SetColor();
    }

    public void CALLBACK_TEXT_OnColorPlaygroundShadowChange()
    {
        Color c;
        ColorUtility.TryParseHtmlString("#" + references.textColorPlaygroundShadow.text, out c);
        // Same order as the main playground color: the value is stored on Playground and then
        // applied by SetShadowColor.
        references.imageColorPlaygroundShadow.color = Playground.Instance.ShadowColor = c;

        Playground.Instance.SetShadowColor();
    }

    public void CALLBACK_TEXT_OnCamOffsetXChange()
    {
        Vector3 offset = references.Cam.GetComponent<FollowTarget>().references.offset;
        // Only the edited axis is replaced, and the other two come from the current offset.
        // float.Parse throws on non-numeric text, which leaves the offset unchanged.
        references.Cam.GetComponent<FollowTarget>().references.offset = new Vector3(float.Parse(references.textCamOffsetX.text), offset.y, offset.z);
    }

    public void CALLBACK_TEXT_OnCamOffsetYChange()
    {
        Vector3 offset = references.Cam.GetComponent<FollowTarget>().references.offset;
        references.Cam.GetComponent<FollowTarget>().references.offset = new Vector3(offset.x, float.Parse(references.textCamOffsetY.text), offset.z);
    }

    public void CALLBACK_TEXT_OnCamOffsetZChange()
    {
        Vector3 offset = references.Cam.GetComponent<FollowTarget>().references.offset;
        references.Cam.GetComponent<FollowTarget>().references.offset = new Vector3(offset.x, offset.y, float.Parse(references.textCamOffsetZ.text));
    }

    public void CALLBACK_TEXT_OnCamRotationXChange()
    {
        Vector3 rot = references.Cam.transform.eulerAngles;
        // Same pattern for rotation. The two untouched axes are read from eulerAngles, so they are
        // written back normalized within 0 to 360.
        references.Cam.transform.eulerAngles = new Vector3(float.Parse(references.textCamRotationX.text), rot.y, rot.z);
    }

    public void CALLBACK_TEXT_OnCamRotationYChange()
    {
        Vector3 rot = references.Cam.transform.eulerAngles;
        references.Cam.transform.eulerAngles = new Vector3(rot.x, float.Parse(references.textCamRotationY.text), rot.z);
    }

    public void CALLBACK_TEXT_OnCamRotationZChange()
    {
        Vector3 rot = references.Cam.transform.eulerAngles;
        references.Cam.transform.eulerAngles = new Vector3(rot.x, rot.y, float.Parse(references.textCamRotationZ.text));
    }

    public void CALLBACK_TEXT_OnCamSizeMinChange()
    {
        // float.Parse uses the current culture, so whether a decimal point or comma is accepted
        // depends on the device locale.
        GameManager.instance.CameraMinSize = float.Parse(references.textCamSizeMin.text);
    }

    public void CALLBACK_TEXT_OnCamSizeMaxChange()
    {
        GameManager.instance.CameraMaxSize = float.Parse(references.textCamSizeMax.text);
    }
}
