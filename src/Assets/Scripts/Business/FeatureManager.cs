/*
 * Turns the player's VoodooSauce cohort into GameManager's feature flags, once at Awake and again
 * on Reset. Reset sets the flags first and then calls GameManager's zoom, speed and FPS setters.
 */
using UnityEngine;

public class FeatureManager : MonoBehaviour
{
	public static FeatureManager instance;

	void Awake()
	{
		instance = this;
		SetFeatures(VoodooSauce.GetPlayerCohort());
	}

	public void Reset()
	{
		SetFeatures(VoodooSauce.GetPlayerCohort());
		GameManager.instance.SetZoomValues();
		GameManager.instance.SetSpeedValues();
		GameManager.instance.SetFPS();
	}

	// Control has skins and achievements; each A/B test adds one feature to it
	private void SetFeatures(string cohort)
	{
		GameManager gm = GameManager.instance;
		gm.EnableSkins = true;
		gm.EnableAchievements = true;
		// A cohort matching none of these names leaves every A/B flag false, so only skins and
		// achievements stay on.
		gm.EnableMaps = cohort == "Maps";
		gm.EnablePokedex = cohort == "Pokedex";
		gm.EnableNewZoom = cohort == "NewZoom";
		gm.EnableSpeed = cohort == "Speed";
		gm.EnableMediumSpeed = cohort == "MediumSpeed";
		gm.EnableLowFPS = cohort == "LowFPS";
		gm.EnableSlowTailBurn = cohort == "SlowTailBurn";
		// Feedbacks is switched on for three cohorts, so the LevelKill and LevelZone cohorts
		// always get it.
		gm.EnableFeedbacks = cohort == "Feedbacks" || cohort == "LevelKill" || cohort == "LevelZone";
		gm.EnableLevelKill = cohort == "LevelKill";
		gm.EnableLevelZone = cohort == "LevelZone";
		gm.EnableCoins = cohort == "Coins";
	}
}
