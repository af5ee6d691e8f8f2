using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Unlocked items, loot boxes, highlighted item, coins and gold bar. Items are stored as "Type:Id"
/// and found again in the catalogues.
/// </summary>
public class AssetsData
{
	private const string UnlockedKey = "UnlockedItems";
	private const string LootBoxesKey = "CurrentLootBoxes";
	private const string HighlightedKey = "HighlightedItem";
	private const string CoinsKey = "Coins";
	private const string GoldbarKey = "GoldbarAmount";
	private const string GoldLevelKey = "GoldLevel";

	private AllCustomizationItems _allItems;
	private List<CharacterCustomizationItem> _unlockedItems;

	public AssetsData(AllCustomizationItems pItems)
	{
		_allItems = pItems;
		_unlockedItems = ParseItems(PlayerPrefs.GetString(UnlockedKey, ""));
	}

	/// <summary>
	/// The catalogue of one customization type.
	/// </summary>
	public CharacterCustomizationItems GetCatalogue(CustomizationType pType)
	{
		// Types outside this switch get null, and GetItem then returns null as well.
		switch (pType)
		{
			case CustomizationType.Helmet: return _allItems.AllHelmets;
			case CustomizationType.HelmetAttachment: return _allItems.AllHelmetAttachments;
			case CustomizationType.Eyes: return _allItems.AllEyes;
			case CustomizationType.Nose: return _allItems.AllNoses;
			case CustomizationType.Mouth: return _allItems.AllMouths;
		}
		return null;
	}

	public CharacterCustomizationItem GetItem(CustomizationType pType, int pId)
	{
		return FindEntry(GetCatalogue(pType), pId);
	}

	// Unlike CharacterCustomizationItems.GetEntry, a miss neither logs nor throws.
	private static CharacterCustomizationItem FindEntry(CharacterCustomizationItems pItems, int pId)
	{
		if (pItems == null || pItems.Entries == null) return null;
		foreach (CharacterCustomizationItem entry in pItems.Entries)
		{
			if (entry.Id == pId) return entry;
		}
		return null;
	}

	public void UnlockItem(CharacterCustomizationItem pItem)
	{
		// Null items and items already unlocked are ignored, so the stored list never holds
		// duplicates.
		if (pItem == null || IsItemUnlocked(pItem)) return;
		_unlockedItems.Add(pItem);
		Store(UnlockedKey, ToText(_unlockedItems));
	}

	public void UnlockHelmet(int pId)
	{
		UnlockItem(GetItem(CustomizationType.Helmet, pId));
	}

	public void UnlockMouth(int pId)
	{
		UnlockItem(GetItem(CustomizationType.Mouth, pId));
	}

	public bool IsItemUnlocked(CharacterCustomizationItem pItem)
	{
		return GoldbarLootConfig.ListContainsItem(_unlockedItems, pItem);
	}

	public List<CharacterCustomizationItem> GetUnlockedItems()
	{
		// This returns a copy; changing it doesn't change the unlocked items.
		return new List<CharacterCustomizationItem>(_unlockedItems);
	}

	public bool HasDueLootBoxes()
	{
		// Any non-empty stored text counts as due, even if none of its entries parses into an
		// item.
		return PlayerPrefs.GetString(LootBoxesKey, "") != "";
	}

	public List<CharacterCustomizationItem> GetCurrentLootBoxes()
	{
		// The list is parsed again on every call, and entries that are no longer in a catalogue
		// are dropped.
		return ParseItems(PlayerPrefs.GetString(LootBoxesKey, ""));
	}

	public void SetCurrentLootBoxes(List<CharacterCustomizationItem> pItems)
	{
		Store(LootBoxesKey, ToText(pItems));
	}

	public void ClearCurrentLootBoxes()
	{
		Store(LootBoxesKey, "");
	}

	public void SetHighlightedItem(CharacterCustomizationItem pItem)
	{
		// Null is stored as empty text, which ParseItem reads back as null.
		Store(HighlightedKey, pItem == null ? "" : ToText(pItem));
	}

	public CharacterCustomizationItem GetHighlightedItem()
	{
		return ParseItem(PlayerPrefs.GetString(HighlightedKey, ""));
	}

	public int GetCoins()
	{
		return PlayerPrefs.GetInt(CoinsKey, 0);
	}

	public void AddCoins(int pAmount)
	{
		SetCoins(GetCoins() + pAmount);
	}

	public void SetCoins(int pAmount)
	{
		PlayerPrefs.SetInt(CoinsKey, pAmount);
		PlayerPrefs.Save();
	}

	public int GetGoldbarAmount()
	{
		return PlayerPrefs.GetInt(GoldbarKey, 0);
	}

	public void SetGoldbarAmount(int pAmount)
	{
		PlayerPrefs.SetInt(GoldbarKey, pAmount);
		PlayerPrefs.Save();
	}

	public int GetGoldLevel()
	{
		return PlayerPrefs.GetInt(GoldLevelKey, 0);
	}

	public void SetGoldLevel(int pLevel)
	{
		PlayerPrefs.SetInt(GoldLevelKey, pLevel);
		PlayerPrefs.Save();
	}

	private static void Store(string pKey, string pValue)
	{
		PlayerPrefs.SetString(pKey, pValue);
		PlayerPrefs.Save();
	}

	internal static string ToText(CharacterCustomizationItem pItem)
	{
		// For example, Helmet with id 3 becomes "Helmet:3".
		return pItem.Type + ":" + pItem.Id;
	}

	internal static string ToText(List<CharacterCustomizationItem> pItems)
	{
		// For example "Helmet:3,Mouth:12". An empty list gives empty text.
		return string.Join(",", pItems.ConvertAll(ToText));
	}

	// "Type:Id" with the type's case ignored; null when the type or id is unknown.
	internal CharacterCustomizationItem ParseItem(string pText)
	{
		// "mouth: 12" parses, since the case is ignored and the parts are trimmed. "Mouth:12:1"
		// has three parts and gives null.
		string[] parts = pText.Split(':');
		CustomizationType type;
		int id;
		if (parts.Length != 2 || !Enum.TryParse(parts[0].Trim(), true, out type) || !int.TryParse(parts[1].Trim(), out id))
		{
			return null;
		}
		return GetItem(type, id);
	}

	internal List<CharacterCustomizationItem> ParseItems(string pText)
	{
		List<CharacterCustomizationItem> result = new List<CharacterCustomizationItem>();
		// Empty parts are skipped, so empty text gives an empty list. Unparsable parts are dropped
		// without notice.
		foreach (string part in pText.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			CharacterCustomizationItem item = ParseItem(part);
			if (item != null) result.Add(item);
		}
		return result;
	}
}
