/*
 * Keeps the level list sorted by m_Order and a saved current-level index, and stores best scores
 * and unlock flags in PlayerPrefs keys that end in a level index. Awake sets the singleton and
 * loads the saved index. Start then shows that level's icon. SetCurrentLevel saves the new index,
 * regenerates the playground, kills each player and refreshes the UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
	[System.Serializable]
	public class EditorReferences
	{
		public List<LevelData> Levels;
	}

	[SerializeField]
	public EditorReferences references = new EditorReferences();

	static string PLAYER_PREFS_CURRENT_LEVEL = "PLAYER_PREFS_CURRENT_LEVEL";
	static string PLAYER_PREFS_BEST_FOR_LEVEL = "PLAYER_PREFS_BEST_FOR_LEVEL_";
	static string PLAYER_PREFS_UNLOCKED_LEVEL = "PLAYER_PREFS_UNLOCKED_LEVEL_";

	public static LevelManager Instance;

	private int _currentLevel;

	public LevelData NextLevel;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			// Sorting before indexes are used makes saved indexes mean positions in m_Order order:
			// orders 3,1,2 put the order-1 level at index 0.
			references.Levels.Sort( (LevelData l1, LevelData l2) => 
			{
				return l1.m_Order.CompareTo(l2.m_Order);
			});
			_currentLevel = PlayerPrefs.GetInt(PLAYER_PREFS_CURRENT_LEVEL, 0);
		}
	}

	private void Start()
	{
		UIManager.Instance.SetSelectedLevelIcon(references.Levels[_currentLevel].m_LevelIcon);
	}

	public LevelData GetCurrentLevel()
	{
		if (!GameManager.instance.EnableMaps)
			return null;
		return references.Levels[_currentLevel];
	}

	public void SetCurrentLevel(int level)
	{
		// With 5 levels, SelectNextLevel at index 4 asks for 5, which clamps to 4 and equals the
		// current index, so nothing resets.
		level = Mathf.Clamp(level, 0, references.Levels.Count - 1);
		if (level == _currentLevel)
			return;
		
		_currentLevel = level;
		PlayerPrefs.SetInt(PLAYER_PREFS_CURRENT_LEVEL, _currentLevel);

		GameManager.instance.UpdateBestScoreForLevel();
		Playground.Instance.GenerateNewLevel();
		foreach (var p in ZoneManager.instance.Players)
		{
			p.Die(true);
		}
		UIManager.Instance.UpdateSelectedLevel();
		UIManager.Instance.SetSelectedLevelIcon(references.Levels[_currentLevel].m_LevelIcon);
	}

	public List<LevelData> GetLevelList()
	{
		return references.Levels;
	}

	public void SetBestForCurrentLevel(float best)
	{
		PlayerPrefs.SetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + _currentLevel, best);
	}

	public float GetBestForCurrentLevel()
	{
		// Yields 0 when no best has been saved for this index.
		return PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + _currentLevel);
	}

	public float GetBestForLevel(int index)
	{
		return PlayerPrefs.GetFloat(PLAYER_PREFS_BEST_FOR_LEVEL + index);
	}

	public 	bool IsNextLevelUnlocked()
	{
		// Only whether the key exists counts, not its stored value.
		return PlayerPrefs.HasKey(PLAYER_PREFS_UNLOCKED_LEVEL + (_currentLevel + 1));
	}

	public void UnlockNextLevel()
	{
		// On the last level neither NextLevel nor any flag changes.
		if (_currentLevel + 1 < references.Levels.Count)
		{
			NextLevel = references.Levels[_currentLevel + 1];
			PlayerPrefs.SetInt(PLAYER_PREFS_UNLOCKED_LEVEL + (_currentLevel + 1), 1);
		}
	}

	public 	void SelectNextLevel()
	{
		SetCurrentLevel(_currentLevel + 1);
	}
}
