/// <summary>
/// The three Death kinds end the round in GameEngine; Front and Side do not.
/// </summary>
public enum CollisionType { Front, Side, DeathFront, DeathSide, DeathSqueeze }
