/// <summary>
/// Powerup kinds; None is the first value and so the enum's default.
/// </summary>
public enum PowerupType { None, Shield, Slowmotion }
