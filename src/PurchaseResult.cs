/// <summary>
/// Result passed with purchase and restore completions; None is its default value.
/// </summary>
public enum PurchaseResult { None, Purchased, Failed }
