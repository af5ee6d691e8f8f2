/// <summary>
/// None comes first, so it is the default of an unset field.
/// </summary>
public enum BlockObjectiveType { None, Red, Blue, Green, Yellow, Breakable }
