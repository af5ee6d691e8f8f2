/// <summary>
/// Only Solid blocks kill or turn the pukk in GameEngine.
/// </summary>
public enum BlockType { Solid, Breakable, Gate, Coin }
