/*
 * Asset holding a block modifier's speed, rotation and duration values.
 */
using UnityEngine;

public class BlockModifierConfig : ScriptableObject

{
	public Vector2 Speed = Vector2.one;
	public float Rotation = 1;
	public float Duration = 10f;
}
