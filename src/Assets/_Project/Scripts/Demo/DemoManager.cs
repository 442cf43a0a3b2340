/*
 * Demo scene hooks. TriggerAchievement adds 1 to the persisted Example value, which fires that
 * key's event. The two Show methods toggle a UI panel opposite the menu container, so only one of
 * them is active at a time.
 */
using UnityEngine;
using DG.Tweening;

public class DemoManager : MonoBehaviour
{
    public GameObject landscapeUI;
    public GameObject portraitUI;
    public GameObject menuContainer;
    
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void TriggerAchievement()
    {
        Debug.Log("Trigger Achievement");
        AchievementManager.instance.IncrementPersistentData(AchievementKeys.Example, 1);
    }

    public void ShowLandscapeUI(bool show)
    {
        landscapeUI.SetActive(show);
        menuContainer.SetActive(!show);
    }

    public void ShowPortraitUI(bool show)
    {
        portraitUI.SetActive(show);
        menuContainer.SetActive(!show);
    }
}
