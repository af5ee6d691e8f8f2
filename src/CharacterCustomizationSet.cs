using System.Collections.Generic;

/// <summary>
/// One item per customization type.
/// </summary>
public class CharacterCustomizationSet
{
	private Dictionary<CustomizationType, CharacterCustomizationItem> _items = new Dictionary<CustomizationType, CharacterCustomizationItem>();

	public void SetItem(CharacterCustomizationItem pItem)
	{
		// A second item of the same type replaces the first.
		_items[pItem.Type] = pItem;
	}

	public CharacterCustomizationItem GetItem(CustomizationType pType)
	{
		CharacterCustomizationItem item;
		return _items.TryGetValue(pType, out item) ? item : null;
	}

	/// <summary>
	/// The set's items in CustomizationType order.
	/// </summary>
	public List<CharacterCustomizationItem> GetItems()
	{
		List<CharacterCustomizationItem> items = new List<CharacterCustomizationItem>();
		// Enum.GetValues lists the types in ascending value order. Types with no item are skipped.
		foreach (CustomizationType type in System.Enum.GetValues(typeof(CustomizationType)))
		{
			CharacterCustomizationItem item = GetItem(type);
			if (item != null) items.Add(item);
		}
		return items;
	}
}
