using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class AdsConfig : ScriptableObject
{
    [Header("Midavik ads")]
	public List<MidavikAdConfig> MidavikAds;
    
    [Header("Offline ad")] 
    public MidavikAd OfflineAdPrefab;
    
    public int MaxFreeLevel = 3;
    [Range(0, 100)]
    public int FreeInsaleProbability = 20;

    [Header("Ads weight")]
    [Range(0, 100)]
    public int LongAdWeight = 33;
    [Range(0, 100)]
    public int ShortAdWeight = 33;
    [Range(0, 100)]
    public int MidavikAdWeight = 33;

    //Making sure this is always an midavik ad, since the long ad and short ad are special cases
    internal MidavikAd GetRandomMidavikAdInstance()
    {
        // Picks one ad config by weight. Random.Range with int bounds excludes the max, so
        // totalMidavikAdWeight + 1 lets the roll reach the full total; the roll starts at 1, so an
        // entry of weight 0 is never picked.
        List<int> midavikAdWeights = new List<int>();
        int totalMidavikAdWeight = 0;

        foreach (MidavikAdConfig midavikAdConfig in MidavikAds)
        {
            midavikAdWeights.Add(midavikAdConfig.Weight);
        }
        
        foreach (int weight in midavikAdWeights)
        {
            totalMidavikAdWeight += weight;
        }
        
        int randomMidavikAdIndex = 0;
        int currentWeight = 0;
        
        // Example: weights 10, 30 give a roll in 1..40; 1..10 picks index 0, 11..40 picks index 1.
        int randomWeight = Random.Range(1, totalMidavikAdWeight + 1);

        for(randomMidavikAdIndex = 0; randomMidavikAdIndex < midavikAdWeights.Count; randomMidavikAdIndex++)
        {
            currentWeight += midavikAdWeights[randomMidavikAdIndex];
            if (currentWeight >= randomWeight)
            {
                break;
            }
        }

        // An empty MidavikAds list leaves the index at 0 and throws here.
        MidavikAdConfig config = MidavikAds[randomMidavikAdIndex];
        Transform adTransform = Instantiate(config.MidavikAdPrefab.transform);
        MidavikAd ad = adTransform.GetComponent<MidavikAd>();
        return ad;
    }

    /// <summary>
    /// Returns a fresh instance of the offline ad prefab each call; the caller owns the instance.
    /// </summary>
    internal MidavikAd GetNoConnectionAd()
    {
        Transform adTransform = Instantiate(OfflineAdPrefab.transform);
        MidavikAd ad = adTransform.GetComponent<MidavikAd>();
        return ad;
    }
}
