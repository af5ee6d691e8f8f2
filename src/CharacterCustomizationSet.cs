using System.Collections.Generic;

/// <summary>
/// One item per customization type.
/// </summary>
public class CharacterCustomizationSet
{
	private Dictionary<CustomizationType, CharacterCustomizationItem> _items = new Dictionary<CustomizationType, CharacterCustomizationItem>();

	public void SetItem(CharacterCustomizationItem pItem)
	{
		_items[pItem.Type] = pItem;
	}

	public CharacterCustomizationItem GetItem(CustomizationType pType)
	{
		CharacterCustomizationItem item;
		return _items.TryGetValue(pType, out item) ? item : null;
	}
}
