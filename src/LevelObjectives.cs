/*
 * Assets holding per-level objectives and speeds, plus the endless-mode speed, with lookups by
 * level number.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]

public class Objective
{
	public BlockObjectiveType BlockObjectiveType;
	public int Amount;
}

[System.Serializable]
public class LevelConfig
{
	public int Level;
	public List<Objective> Objectives;
	public Vector2 Speed = Vector2.one;
}

[System.Serializable]
public class EndlessModeConfig
{
	public Vector2 Speed = Vector2.one;
}

public class LevelConfigScriptableObject : ScriptableObject
{
    public EndlessModeConfig EndlessMode;
    
	public List<LevelConfig> Levels;
	
	public int TutorialSpeedBoosts = 5;
	
	
	/// <summary>
	/// Returns the first config whose Level matches, otherwise an error and null; the Levels list
	/// need not be sorted.
	/// </summary>
	internal LevelConfig GetLevelConfig(int pLevel)
	{
		foreach (LevelConfig level in Levels)
		{
			if (level.Level == pLevel)
			{
				return level;
			}
		}
		Debug.LogError("No level objectives defined for level " + pLevel);
		return null;
	}

	/// <summary>
	/// Unlike GetLevelConfig, a missing level silently falls back to Vector2.one.
	/// </summary>
	internal Vector2 GetSpeed(int pLevel)
	{
		foreach (LevelConfig level in Levels)
		{
			if (level.Level == pLevel)
			{
				return level.Speed;
			}
		}

		return Vector2.one;
	}
}
