/*
 * Asset holding movement tuning: base, maximum and boost speeds, friction, rotation speeds and
 * rotation friction, and the pukk collision radius.
 */
using UnityEngine;

public class GameplayConfig : ScriptableObject
{
    [Header("Speed")]
    public Vector2 Speed;
    public Vector2 MaxSpeed;
    public Vector2 BoostSpeed;
    public float Friction;
    
    [Header("Rotation")]
    public float RotationSpeed;
    public float BoostRotationSpeed;
    public float RotationFriction;
    
    [Header("Pukk Settings")]
    public float PukkCollisionRadius;
}
