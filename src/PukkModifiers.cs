using System;
using UnityEngine;

/// <summary>
/// The active powerup's factors and collision overrides, read by the engine.
/// </summary>
public class PukkModifiers
{
    public Action OnOverrideUsed;

    private PowerupSettings _powerup;

    public Vector2 SpeedModifier { get { return _powerup != null ? _powerup.SpeedModifier : Vector2.one; } }
    public float SizeModifier { get { return _powerup != null ? _powerup.SizeModifier : 1f; } }
    public float RotationModifier { get { return _powerup != null ? _powerup.RotationModifier : 1f; } }

    public void ApplyPowerup(PowerupSettings pPowerup)
    {
        _powerup = pPowerup;
    }

    public void ResetModifiers()
    {
        _powerup = null;
    }

    /// <summary>
    /// Returns the overriding type when the active powerup maps this one, and reports the use.
    /// </summary>
    public CollisionType OverrideCollision(CollisionType pType)
    {
        if (_powerup == null || _powerup.CollisionOverrides == null) { return pType; }

        foreach (CollisionOverride collisionOverride in _powerup.CollisionOverrides)
        {
            if (collisionOverride.FromCollision == pType)
            {
                CollisionType newType = collisionOverride.ToCollision;
                if (OnOverrideUsed != null)
                {
                    OnOverrideUsed.Invoke();
                }
                return newType;
            }
        }
        return pType;
    }
}
