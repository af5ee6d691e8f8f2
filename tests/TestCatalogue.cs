using System.Collections.Generic;
using UnityEngine;

static class TestCatalogue
{
	public static CharacterCustomizationItem Item(CustomizationType pType, int pId)
	{
		CharacterCustomizationItem item = new GameObject().AddComponent<CharacterCustomizationItem>();
		item.Type = pType;
		item.Id = pId;
		return item;
	}

	public static List<CharacterCustomizationItem> Items(CustomizationType pType, params int[] pIds)
	{
		return new List<int>(pIds).ConvertAll(id => Item(pType, id));
	}

	// Every catalogue holds ids 1 to 3.
	public static AllCustomizationItems All()
	{
		AllCustomizationItems all = ScriptableObject.CreateInstance<AllCustomizationItems>();
		all.AllHelmets = Catalogue(CustomizationType.Helmet);
		all.AllHelmetAttachments = Catalogue(CustomizationType.HelmetAttachment);
		all.AllEyes = Catalogue(CustomizationType.Eyes);
		all.AllNoses = Catalogue(CustomizationType.Nose);
		all.AllMouths = Catalogue(CustomizationType.Mouth);
		return all;
	}

	private static CharacterCustomizationItems Catalogue(CustomizationType pType)
	{
		CharacterCustomizationItems items = ScriptableObject.CreateInstance<CharacterCustomizationItems>();
		items.Entries = Items(pType, 1, 2, 3);
		return items;
	}
}
