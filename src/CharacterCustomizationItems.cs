/*
 * Asset listing customization items, looked up by id or by unlock code.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterCustomizationItems : ScriptableObject
{
	public List<CharacterCustomizationItem> Entries;

	/// <summary>
	/// Returns the first entry with that id; otherwise it logs an error and returns null.
	/// </summary>
	internal CharacterCustomizationItem GetEntry(int pId)
	{
		foreach (CharacterCustomizationItem entry in Entries)
		{
			if (entry.Id == pId)
			{
				return entry;
			}
		}
		Debug.LogError("Did not find entry with ID " + pId + " of type " + Entries[0].Type);
		return null;
	}

	internal CharacterCustomizationItem GetEntryFromUnlockCode(string pCode)
	{
		foreach (CharacterCustomizationItem entry in Entries)
		{
			// Only the stored code is lowered, so pCode must already be lower case to match.
			string entryCodeLower = entry.UnlockCode.ToLower();
			
			if (entryCodeLower.Equals(pCode))
			{
				return entry;
			}
		}
		return null;
	}
}
