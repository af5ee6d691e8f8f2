/*
 * Asset describing a powerup: its type, MasterAudio sound groups for activation and finish,
 * duration, icon and effect prefab, collision-type overrides with a collision amount, and speed,
 * size and rotation modifiers.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

[System.Serializable]
public class CollisionOverride
{
	public CollisionType FromCollision;
	public CollisionType ToCollision;
}

public class PowerupSettings : ScriptableObject
{
	[Header("General settings")] 
	[SoundGroup]
	public string ActivateSound;
	[SoundGroup]
	public string FinishedSound;
	public PowerupType PowerupType;

	[Header("Duration of the powerup")]
	public float Duration;
	
	[Header("Visuals")]
	public Sprite PowerupIcon;
	public GameObject EffectPrefab;
	public List<CollisionOverride> CollisionOverrides;
	public int CollisionAmount = 1;
	
	[Header("Modifiers")]
	public Vector2 SpeedModifier = Vector2.one;
	public float SizeModifier = 1;
	public float RotationModifier = 1;
}
