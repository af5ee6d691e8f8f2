/*
 * Serializable inspector entry that pairs a MidavikAd prefab with a weight the inspector slider
 * keeps between 0 and 100.
 */
using UnityEngine;

[System.Serializable]
public class MidavikAdConfig
{
    [Range(0, 100)]
    public int Weight;
    public MidavikAd MidavikAdPrefab;
}
