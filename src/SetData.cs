/*
 * Loads every stored set once in the constructor and keeps them in memory. StoreSet and
 * SaveActiveSet each rewrite the whole list, so edits made to the active set object are persisted
 * by saving. The active set itself is only an index kept in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stored sets, kept as "Type:Id,Type:Id;...", and the index of the active one.
/// </summary>
public class SetData
{
	private const string SetsKey = "Sets";
	private const string ActiveSetKey = "ActiveSet";

	private List<CharacterCustomizationSet> _sets = new List<CharacterCustomizationSet>();

	public SetData(AssetsData pAssets)
	{
		// Each set ends with ';', so an empty set keeps its place and index.
		string[] setTexts = PlayerPrefs.GetString(SetsKey, "").Split(';');
		// Stops before the last piece: "A:1;;" splits into "A:1", "" and "", which gives two sets,
		// the second of them empty. An empty stored string gives no sets.
		for (int i = 0; i < setTexts.Length - 1; i++)
		{
			CharacterCustomizationSet set = new CharacterCustomizationSet();
			foreach (CharacterCustomizationItem item in pAssets.ParseItems(setTexts[i]))
			{
				set.SetItem(item);
			}
			_sets.Add(set);
		}
	}

	public List<CharacterCustomizationSet> GetSets()
	{
		return _sets;
	}

	public void StoreSet(CharacterCustomizationSet pSet)
	{
		_sets.Add(pSet);
		SaveSets();
	}

	public void SetActiveSet(int pIndex)
	{
		PlayerPrefs.SetInt(ActiveSetKey, pIndex);
		PlayerPrefs.Save();
	}

	public int GetActiveSetIndex()
	{
		return PlayerPrefs.GetInt(ActiveSetKey, -1);
	}

	public CharacterCustomizationSet GetActiveSet()
	{
		int index = GetActiveSetIndex();
		// The index defaults to -1, so no set is active until SetActiveSet is called; an index
		// past the end of the list also gives null.
		return index >= 0 && index < _sets.Count ? _sets[index] : null;
	}

	public void SaveActiveSet()
	{
		SaveSets();
	}

	private void SaveSets()
	{
		List<string> texts = new List<string>();
		foreach (CharacterCustomizationSet set in _sets)
		{
			texts.Add(AssetsData.ToText(set.GetItems()) + ";");
		}
		PlayerPrefs.SetString(SetsKey, string.Concat(texts));
		PlayerPrefs.Save();
	}
}
