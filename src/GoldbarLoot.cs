/*
 * Defines gold-level loot tiers and picks loot-box items from them. Segments are kept in ascending
 * StartLevel order, and each adds regular items, premium items and a goldbar price. A gold level
 * reaches every segment whose StartLevel it meets, and its own segment is the last of those.
 * GetRandomItems may grant one unowned premium item, decided by the segment's chance, and fills
 * the rest with random unowned regular items. Items are matched by Id and Type. VerifyContent
 * checks that tiers hold enough items, contain no duplicates and exist in the AllItems catalogs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class GoldbarLootSegment
{
	[Tooltip("Inclusive")]
	public int StartLevel;
	public int GoldbarValue;
	public List<CharacterCustomizationItem> Items;
	public List<CharacterCustomizationItem> PremiumItems;
	[Range(0, 100)]
	public int PremiumChance = 20;
}

public class GoldbarLootConfig : ScriptableObject
{
	public AllCustomizationItems AllItems;
	//Should be declared in accending order e.g. 0, 5, 25
	public List<GoldbarLootSegment> Segments;

	/// <summary>
	/// Scans backwards from the last segment and returns the first one whose StartLevel is at most
	/// pGoldLevel, which is correct only when segments are in ascending order. Example: with starts
	/// 0, 5 and 25, level 7 gives the segment starting at 5; a level below the first start, or an
	/// empty list, gives null and an error.
	/// </summary>
	public GoldbarLootSegment GetSegment(int pGoldLevel)
	{
		GoldbarLootSegment result = null;
		for (int i = Segments.Count - 1; i >= 0; i--)
		{
			if (pGoldLevel >= Segments[i].StartLevel)
			{
				result = Segments[i];
				break;
			}
		}

		if (result == null)
		{
			Debug.LogError("No goldbar loot segment for loot level " + pGoldLevel);
		}
		return result;
	}
	
	/// <summary>
	/// Uses the same backward search as GetSegment and returns that segment's GoldbarValue, or -1
	/// with an error when no segment applies.
	/// </summary>
	public int GetPrice(int pGoldLevel)
	{
		int result = -1;
		for (int i = Segments.Count - 1; i >= 0; i--)
		{
			if (pGoldLevel >= Segments[i].StartLevel)
			{
				result = Segments[i].GoldbarValue;
				break;
			}
		}
		
		if (result == -1)
		{
			Debug.LogError("No goldbar loot segment for gold level " + pGoldLevel);
		}
		return result;
	}
    
    /// <summary>
    /// Gathers regular or premium items from every segment the level reaches, not just its own, and
    /// skips any item that matches an owned one by Id and Type. Because the loop runs backwards,
    /// items from the highest reached segment come first; for example, level 7 with starts 0, 5 and
    /// 25 yields the segment-5 items, then the segment-0 items.
    /// </summary>
    private List<CharacterCustomizationItem> GetAllNotOwnedItemsUpUntilLevel(int pGoldLevel, List<CharacterCustomizationItem> pAlreadyOwnedItems, bool pPremium)
    {
        List<CharacterCustomizationItem> result = new List<CharacterCustomizationItem>();

        for (int i = Segments.Count - 1; i >= 0; i--)
        {
            if (pGoldLevel >= Segments[i].StartLevel)
            {
                if (pPremium) //Add premium
                {
                    foreach (CharacterCustomizationItem item in Segments[i].PremiumItems)
                    {
                        if (!ListContainsItem(pAlreadyOwnedItems, item))
                        {
                            result.Add(item);
                        }
                    }
                }
                else //Add normal
                {
                    foreach (CharacterCustomizationItem item in Segments[i].Items)
                    {
                        if (!ListContainsItem(pAlreadyOwnedItems, item))
                        {
                            result.Add(item);
                        }
                    }
                }
            }
        }

        return result;
    }
    
    /// <summary>
    /// Returns null unless unowned premium items exist and the roll on the current segment's
    /// PremiumChance succeeds. In that case it takes the first available item, not a random one,
    /// and that item comes from the highest reached segment.
    /// </summary>
    private CharacterCustomizationItem GetPremiumMaybe(int pGoldLevel, List<CharacterCustomizationItem> pOwnedItems)
    {
	    CharacterCustomizationItem result = null;

	    bool hasUnownedPremiumItems = GetAllNotOwnedItemsUpUntilLevel(pGoldLevel, pOwnedItems, true).Count > 0;
	    if (hasUnownedPremiumItems)
	    {
		    GoldbarLootSegment segment = GetSegment(pGoldLevel);
		    bool getPremiumItem = Extensions.GetRandomBoolean(segment.PremiumChance);
		    if (getPremiumItem)
		    {
			    List<CharacterCustomizationItem> availableItems = GetAllNotOwnedItemsUpUntilLevel(pGoldLevel, pOwnedItems, true);
			    if (availableItems.Count == 0)
			    {
				    Debug.LogError("Got zero random items");
				    return null;
			    }
			    else
			    {
				    result = availableItems[0];
			    }
		    }
	    }

	    return result;
    }

    /// <summary>
    /// A granted premium item uses one of the pAmount slots; for example, pAmount 3 with a premium
    /// item leaves 2 regular picks. If fewer regular items are available than needed, it logs an
    /// error and returns what it has so far: the premium item, or nothing.
    /// </summary>
    public List<CharacterCustomizationItem> GetRandomItems(int pGoldLevel, List<CharacterCustomizationItem> pOwnedItems, int pAmount = 3)
    {
	    List<CharacterCustomizationItem> result = new List<CharacterCustomizationItem>();
	    
	    int leftAmount = pAmount;
	    CharacterCustomizationItem premiumItem = GetPremiumMaybe(pGoldLevel, pOwnedItems);
	    if (premiumItem != null)
	    {
		    leftAmount--;
		    result.Add(premiumItem);
	    }

	    List<CharacterCustomizationItem> availableItems = GetAllNotOwnedItemsUpUntilLevel(pGoldLevel, pOwnedItems, false);
	    if (availableItems.Count < leftAmount)
	    {
		    Debug.LogError("Not enough available items for gold level " + pGoldLevel + ". Actual amount is " + availableItems.Count);
		    return result;
	    }
	    
	    for (int i = 0; i < leftAmount; i++)
		{
			CharacterCustomizationItem item = availableItems.RandomItem(i);
			// Removing each pick stops the same item from being chosen twice.
			availableItems.Remove(item);
			result.Add(item);
		}

		return result;
	}

    public bool IsPremiumItem(CharacterCustomizationItem pItem)
    {
	    bool isPremium = false;
	    foreach (GoldbarLootSegment segment in Segments)
	    {
		    if (ListContainsItem(segment.PremiumItems, pItem))
		    {
			    isPremium = true;
			    break;
		    }
	    }

	    return isPremium;
    }

    /// <summary>
    /// For every segment except the last, the next segment's StartLevel minus 1 is the expected
    /// count, and both counters are cumulative across segments. Example: with starts 0, 5 and 25,
    /// the first segment expects 4, so it needs at least 6 regular items and 4 premium items. The
    /// second expects 24, so the first two segments together need 26 regular items and 24 premium
    /// items.
    /// </summary>
    public void VerifyContent()
    {
	    Dictionary<string, CharacterCustomizationItem> loggedItems = new Dictionary<string, CharacterCustomizationItem>();
	    int regularItemCounter = 0;
	    int premiumItemCounter = 0;
	    for (int i = 0; i < Segments.Count; i++)
	    {
		    if (i + 1 < Segments.Count)
		    {
			    GoldbarLootSegment nextSegment = GetNextSegment(Segments[i]);
			    int expectedRegularItemAmount = nextSegment.StartLevel - 1;
			    int requiredRegularItemAmount = expectedRegularItemAmount + 2; //1 extra for pity timer, another 1 for special left over drop
			    int expectedPremiumItemAmount = expectedRegularItemAmount;

			    regularItemCounter += Segments[i].Items.Count;
			    premiumItemCounter += Segments[i].PremiumItems.Count;
			    
			    if (regularItemCounter < requiredRegularItemAmount)
			    {
				    Debug.LogError("More regular items from level " + Segments[i].StartLevel + ". Need at least " + requiredRegularItemAmount + ". Current amount is " + regularItemCounter);
			    }
			    
			    if (premiumItemCounter < expectedPremiumItemAmount)
			    {
				    Debug.LogError("More premium items items from level " + Segments[i].StartLevel + ". Need at least " + expectedPremiumItemAmount + ". Current amount is " + premiumItemCounter);
			    }
		    }
		    
		    //Verify that no items are doubled in the same list
		    foreach (CharacterCustomizationItem item in Segments[i].Items)
		    {
			    // The key joins the type name and the id, so a repeated Type and Id in either list
			    // of any segment is reported.
			    string logKey = (item.Type + item.Id.ToString());
			    if (loggedItems.ContainsKey(logKey))
			    {
				    Debug.LogError("Found double regular item in loot config. Item: " + item.name + ". Segment starting level " + Segments[i].StartLevel);
			    }
			    else
			    {
				    loggedItems.Add(logKey, item);
			    }

			    VerifyItem(item);
		    }
		    
		    foreach (CharacterCustomizationItem item in Segments[i].PremiumItems)
		    {
			    string logKey = (item.Type + item.Id.ToString());
			    if (loggedItems.ContainsKey(logKey))
			    {
				    Debug.LogError("Found double premium item in loot config.  Item: " + item.name + ". Segment starting level " + Segments[i].StartLevel);
			    }
			    else
			    {
				    loggedItems.Add(logKey, item);
			    }
			    
			    VerifyItem(item);
		    }
	    }
    }

    /// <summary>
    /// Looks the item up in the AllItems catalog for its type; GetEntry also logs on a miss, so a
    /// missing item produces two errors. A type outside these five cases leaves the result null and
    /// is reported as missing.
    /// </summary>
    private void VerifyItem(CharacterCustomizationItem pItem)
    {
	    CharacterCustomizationItem itemFromEntries = null;
	    switch (pItem.Type)
	    {
		    case CustomizationType.Helmet:
			    itemFromEntries = AllItems.AllHelmets.GetEntry(pItem.Id);
			    break;
		    case CustomizationType.HelmetAttachment:
			    itemFromEntries = AllItems.AllHelmetAttachments.GetEntry(pItem.Id);
			    break;
		    case CustomizationType.Eyes:
			    itemFromEntries = AllItems.AllEyes.GetEntry(pItem.Id);
			    break;
		    case CustomizationType.Nose:
			    itemFromEntries = AllItems.AllNoses.GetEntry(pItem.Id);
			    break;
		    case CustomizationType.Mouth:
			    itemFromEntries = AllItems.AllMouths.GetEntry(pItem.Id);
			    break;
	    }

	    if (itemFromEntries == null)
	    {
		    Debug.LogError("Loot config verification failed. Item list doesnt contain loot item " + pItem.name);
	    }
    }

    //Must be called on a segment which is not the last
    private GoldbarLootSegment GetNextSegment(GoldbarLootSegment pCurrentSegment)
    {
	    // Steps up one level at a time from the current StartLevel until GetSegment returns a
	    // segment with a different start. Example: a current start of 5 and a next start of 25
	    // probe levels 6 to 25 and return the segment starting at 25.
	    int nextLevelIndex = pCurrentSegment.StartLevel;
	    GoldbarLootSegment nextSegment;
	    while (true)
	    {
		    nextSegment = GetSegment(nextLevelIndex + 1);
		    
		    if (nextSegment == null)
		    {
			    break;
		    }

		    if (nextSegment.StartLevel != pCurrentSegment.StartLevel)
		    {
			    break;
		    }
		    
		    nextLevelIndex++;
	    }
	    return nextSegment;
    }

    /// <summary>
    /// Unlike GetAllNotOwnedItemsUpUntilLevel, this does not filter out owned items.
    /// </summary>
    public List<CharacterCustomizationItem> GetItemsUpUntilLevel(int pGoldLevel, bool pIspremium)
    {
	    // Walks the segments in declared order, so items from lower segments come first, and
	    // includes every reached segment.
	    List<CharacterCustomizationItem> result = new List<CharacterCustomizationItem>();
	    foreach (GoldbarLootSegment segment in Segments)
	    {
		    if (pGoldLevel >= segment.StartLevel)
		    {
			    if (pIspremium)
			    {
				    result.AddRange(segment.PremiumItems);
			    }
			    else
			    {
				    result.AddRange(segment.Items);
			    }
		    }
	    }
	    return result;
    }

    /// <summary>
    /// Two items are equal when their Id and Type match, regardless of object identity.
    /// </summary>
    public static bool ListContainsItem(List<CharacterCustomizationItem> pList, CharacterCustomizationItem pItem)
    {
	    foreach (CharacterCustomizationItem item in pList)
	    {
		    if (item.Id == pItem.Id && item.Type == pItem.Type)
		    {
			    return true;
		    }
	    }

	    return false;
    }

    /// <summary>
    /// True when at least three unowned regular items and one unowned premium item remain for this
    /// level, which is enough for a default three-item roll with or without a premium pick.
    /// </summary>
    public bool HasEnoughItems(int pGoldLevel, List<CharacterCustomizationItem> pOwnedItems)
    {
	    List<CharacterCustomizationItem> availableRegularItems = GetAllNotOwnedItemsUpUntilLevel(pGoldLevel, pOwnedItems, false);
	    List<CharacterCustomizationItem> availablePremiumItems = GetAllNotOwnedItemsUpUntilLevel(pGoldLevel, pOwnedItems, true);
	
	    return availableRegularItems.Count > 2 && availablePremiumItems.Count > 0;
    }
}
