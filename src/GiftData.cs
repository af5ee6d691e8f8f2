/*
 * Keeps unopened gifts in a list stored in PlayerPrefs as text, saved after each add or pop. Items
 * are turned into text and read back through AssetsData.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The queue of unopened gifts, newest last.
/// </summary>
public class GiftData
{
	private const string GiftsKey = "UnopenedGifts";

	private AssetsData _assets;
	private List<CharacterCustomizationItem> _gifts;

	public GiftData(AssetsData pAssets)
	{
		_assets = pAssets;
		_gifts = pAssets.ParseItems(PlayerPrefs.GetString(GiftsKey, ""));
	}

	public void AddGiftToQueue(CustomizationType pType, int pId)
	{
		CharacterCustomizationItem item = _assets.GetItem(pType, pId);
		if (item == null)
		{
			// An unknown type and id pair is logged and dropped, not queued.
			Debug.LogWarning("No gift item " + pType + ":" + pId);
			return;
		}
		_gifts.Add(item);
		Save();
	}

	public List<CharacterCustomizationItem> GetAllUnopenedGifts()
	{
		// Returns a copy, so callers cannot change the queue through it.
		return new List<CharacterCustomizationItem>(_gifts);
	}

	public bool OwnGift(CharacterCustomizationItem pItem)
	{
		// An item counts as owned if it is already unlocked or waiting in the queue.
		return _assets.IsItemUnlocked(pItem) || GoldbarLootConfig.ListContainsItem(_gifts, pItem);
	}

	public CharacterCustomizationItem ParseGift(string pText)
	{
		return _assets.ParseItem(pText);
	}

	public CharacterCustomizationItem PopLatestUnopenedGift()
	{
		// Last in, first out: the newest gift comes out first, and an empty queue returns null
		// without saving.
		if (_gifts.Count == 0) return null;
		CharacterCustomizationItem item = _gifts[_gifts.Count - 1];
		_gifts.RemoveAt(_gifts.Count - 1);
		Save();
		return item;
	}

	private void Save()
	{
		PlayerPrefs.SetString(GiftsKey, AssetsData.ToText(_gifts));
		PlayerPrefs.Save();
	}
}
