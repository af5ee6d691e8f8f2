/*
 * Persists the highest completed level and the first-tutorial flag in PlayerPrefs and saves on
 * each write. CheckForNewMaxLevel only ever raises the stored level, so replaying level 2 after
 * clearing level 5 keeps 5.
 */
using UnityEngine;

public class LevelData
{
	private const string MaxLevelKey = "MaxCompletedLevel";
	private const string FirstTutorialKey = "FirstTutorialComplete";

	// Not persisted: asks the next round to begin at level 1.
	public bool StartFromBeginning { get; set; }

	public int GetMaxCompletedLevel()
	{
		return PlayerPrefs.GetInt(MaxLevelKey, 0);
	}

	public void SetMaxLevel(int pLevel)
	{
		PlayerPrefs.SetInt(MaxLevelKey, pLevel);
		PlayerPrefs.Save();
	}

	public void CheckForNewMaxLevel(int pLevel)
	{
		if (pLevel > GetMaxCompletedLevel()) SetMaxLevel(pLevel);
	}

	public bool HasCompletedFirstTutorial()
	{
		// Any stored value other than 1 reads as not complete.
		return PlayerPrefs.GetInt(FirstTutorialKey, 0) == 1;
	}

	public void SetFirstTutorialComplete()
	{
		PlayerPrefs.SetInt(FirstTutorialKey, 1);
		PlayerPrefs.Save();
	}
}
