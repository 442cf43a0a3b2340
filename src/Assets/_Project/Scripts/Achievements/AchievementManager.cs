/*
 * Acts as a keyed event hub and value store for achievements. Awake records this component as the
 * static instance, creates the event table and clones each achievement prefab as a child.
 * Achievements subscribe with StartListening under the string form of an AchievementKeys value.
 * The Set and Increment methods write a value, either to an in-memory dictionary or to
 * PlayerPrefs, and then call TriggerEvent with the same key so listeners can re-check themselves.
 * The static methods dereference instance, so Awake must have run before any of them is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AchievementManager : MonoBehaviour
{
    public static AchievementManager instance;

    /// <summary>
    /// Maps a key string to the single UnityEvent that every listener for that key shares.
    /// </summary>
    private Dictionary<string, UnityEvent> eventDictionary;
	[SerializeField]
	public EditorReferences references = new EditorReferences();
	List<Achievement> achievements = new List<Achievement>();

	/// <summary>
	/// Session values keyed by AchievementKeys names. They are never written to PlayerPrefs, and in
	/// GetData they take priority over the stored value of the same key.
	/// </summary>
	Dictionary<string, int> temporaryDataStore = new Dictionary<string, int>();

	public Dictionary <string, int> TemporaryDataStore
	{
		get { return temporaryDataStore; }
	}

	void Awake ()
	{
        instance = this;

        if (eventDictionary == null)
		{
			eventDictionary = new Dictionary <string, UnityEvent>();
		}

		// Instance and the event table are set up above first, because each clone's Awake and
		// OnEnable run during Instantiate and register their listeners through them.
		for (int i = 0; i < references.achievementPrefabs.Count; i++)
		{
			var achievement = Instantiate (references.achievementPrefabs[i], transform);
			achievements.Add(achievement);
		}
	}

    public Achievement GetAchievementForSkin(string skinId)
    {
        return achievements.Find(a => a.unlockableSkinId == skinId);
    }

	#region STATIC
	//---------------------STATIC METHODS----------------------//

	public static void StartListening (string key, UnityAction listener)
	{
		// An unknown key gets a new UnityEvent, so listeners can register before any value for
		// that key has ever been set.
		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (key, out thisEvent))
		{
			thisEvent.AddListener(listener);
		} 
		else
		{
			thisEvent = new UnityEvent();
			thisEvent.AddListener(listener);
			instance.eventDictionary.Add(key, thisEvent);
		}
	}

	public static void StopListening (string key, UnityAction listener)
	{
        if (key == null)
            return;

		UnityEvent thisEvent = null;
		if (instance.eventDictionary.TryGetValue (key, out thisEvent))
		{
			thisEvent.RemoveListener(listener);
		}
	}


    public static void TriggerEvent (string key)
    {
        UnityEvent thisEvent = null;
        if (instance.eventDictionary.TryGetValue(key, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }

	//Data modification
	public int GetData (AchievementKeys key)
	{
		int newValue = 0;

		// Example: after IncrementTemporaryData(k, 3), this returns 3 even if PlayerPrefs holds 10
		// for k. After DeleteTemporaryData(k), it returns 10 again.
		if (instance.temporaryDataStore.TryGetValue (key.ToString (), out newValue))
		{
			return newValue;
		}
		else
		{
			return PlayerPrefs.GetInt(key.ToString(), 0);
		}
	}

	public void SetTemporaryData (AchievementKeys key, int newData)
	{
        // Check achievement event only if achievements are enabled
        if (GameManager.instance.EnableAchievements)
        {
            instance.temporaryDataStore[key.ToString()] = newData;
            TriggerEvent(key.ToString());
        }
    }
    //Data modification
    
	public void IncrementTemporaryData (AchievementKeys key, int increment)
	{
        // Check achievement event only if achievements are enabled
        if (GameManager.instance.EnableAchievements)
        {
            int newValue = 0;
            // A missing key starts from zero, so a first increment of 2 stores 2.
            if (instance.temporaryDataStore.TryGetValue(key.ToString(), out newValue))
            {
                newValue += increment;
            }
            else
            {
                newValue = increment;
            }

            temporaryDataStore[key.ToString()] = newValue;
            TriggerEvent(key.ToString());
        }
	}

	public void DeleteTemporaryData (AchievementKeys key)
	{
		int newValue = 0;
		if (instance.temporaryDataStore.TryGetValue (key.ToString (), out newValue))
		{
			instance.temporaryDataStore.Remove (key.ToString ());
		}
	}

	public void ResetTemporaryData ()
	{
		instance.temporaryDataStore.Clear ();
	}
    //Data modification
    
    public void SetPersistentData (AchievementKeys key, int newData, bool best = true)
    {
        // Check achievement event only if achievements are enabled
        if (GameManager.instance.EnableAchievements)
        {
            // With best left true, only a strictly higher value is stored. If 5 is stored, newData
            // 5 changes nothing and fires no event, while newData 7 stores 7 and fires.
            if (best == false || (newData > PlayerPrefs.GetInt(key.ToString(), 0)))
            {
                PlayerPrefs.SetInt(key.ToString(), newData);
                TriggerEvent(key.ToString());
            }
        }
	}
    
	public void IncrementPersistentData (AchievementKeys key, int increment)
	{
        // Check achievement event only if achievements are enabled
        if (GameManager.instance.EnableAchievements)
        {
            // GetData sees this new value only when no temporary value exists for the same key.
            int newValue = PlayerPrefs.GetInt(key.ToString(), 0);
            PlayerPrefs.SetInt(key.ToString(), newValue + increment);
            TriggerEvent(key.ToString());
        }
	}

	public void DeletePersistentData (AchievementKeys key)
	{
		PlayerPrefs.DeleteKey(key.ToString());
	}

	#endregion

	[System.Serializable]
	public class EditorReferences
	{
		public List <Achievement> achievementPrefabs;
	}

}
