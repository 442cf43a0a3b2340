/*
 * Base achievement that watches one or more AchievementKeys through AchievementManager's events
 * and marks itself validated in PlayerPrefs once its state reaches its objective. Awake builds an
 * id and fills keysString, and OnEnable and OnDisable then add and remove CheckValidation as the
 * listener for each of those strings. Subclasses override GetRealCurrentState to report progress
 * and OnValidation to react; the base state is always 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class Achievement : MonoBehaviour
{
	private const string KEY_ACHIEVEMENT_VALIDATED = "{0}_v";
	private string achievementId;
	public string unlockableSkinId;
	public string description;
	public int objective;
    public bool hasProgression;
	[HideInInspector]
	public List <string> keysString = new List <string>(); // hidden in inspector because the string is deduced from keysToUse
	public List <AchievementKeys> keysToUse = new List<AchievementKeys>(); // all persistent data used to deduce the achievement state

    
	private void Awake ()
	{
		// Example: a subclass ExampleAchievement with objective 10 gets the id
		// "ExampleAchievement10" and the validation key "ExampleAchievement10_v". Awake runs
		// before OnEnable, so keysString is filled before listeners are registered.
		achievementId = string.Format("{0}{1}", GetType(), GetObjective());
        SetKeysToUse();
    }

    private void OnEnable ()
	{
		SetListener();
	}

    private void OnDisable ()
	{
		DeleteListener();
	}

	private void SetKeysToUse ()
	{
		foreach (var key in keysToUse)
		{
            keysString.Add(key.ToString());
        }
    }
    
	public void SetListener ()
	{
		foreach (var key in keysString)
		{
			AchievementManager.StartListening(key, CheckValidation);
		}
    }
    
	public void DeleteListener ()
	{
		foreach (var key in keysString)
		{
			AchievementManager.StopListening(key, CheckValidation);
		}
	}

	// CURRENT STATE
	public virtual int GetCurrentState ()
	{
        // Bypass achievement progress if achievement is validated
        if (IsValidated())
        {
            return GetObjective();
        }

        return GetRealCurrentState();
    }

    public virtual int GetRealCurrentState()
    {
        return 1;
    }

	public virtual string GetStringCurrentState ()
	{
		return GetCurrentState().ToString();
	}

	// OBJECTIVE
	public virtual int GetObjective ()
	{
		return objective;
	}

	public virtual string GetDescription ()
	{
		string result = description.Replace("{X}", objective.ToString("# ##0").Trim());
		return result;
	}

	// VALIDATION
	public virtual bool IsValid ()
	{
		return GetCurrentState() >= GetObjective();
	}

	public bool IsValidated ()
	{
		return PlayerPrefs.HasKey(string.Format(KEY_ACHIEVEMENT_VALIDATED, achievementId));
	}

	public virtual float GetPercent ()
	{
		var state = GetCurrentState();
		var objective = GetObjective();
		// Example: state 3 with objective 4 gives 0.75.
		return (float) state / objective;
	}

	public void Validate ()
	{
		if (IsValidated())
            return;
        
		// IsValidated only checks that the key exists; the stored date string is not read here.
		string todayDate = System.DateTime.UtcNow.ToShortDateString();
        PlayerPrefs.SetString(string.Format(KEY_ACHIEVEMENT_VALIDATED, achievementId), todayDate);
        

        OnValidation();
	}

    public void CheckValidation()
    {
        // Check achievement validation only if achievements are enabled
        if (GameManager.instance.EnableAchievements && IsValid() && !IsValidated())
        {
            Validate();
        }
    }

    public virtual void OnValidation ()
	{
        if (InventoryManager.instance != null)
        {
            InventoryManager.instance.UnlockSkin(unlockableSkinId);
        }
    }
}
