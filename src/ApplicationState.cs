/// <summary>
/// Splash is the first member and so the default value.
/// </summary>
public enum ApplicationState { Splash, Gameplay, Loot, Customize, GiftLoot }
