/*
 * Provides one ad service that persists across scenes and that scenes reach through the static
 * instance. Awake claims that slot, and Start then calls the concrete provider's init. The two
 * Show...Screen methods first spawn an optional background prefab and then hand off to the
 * subclass's ShowVideoAd or ShowRewardedVideoAd. The three public Action fields are there for the
 * concrete provider to raise on load, failure and close.
 */
using UnityEngine;
using UnityEngine.Assertions;
using System;

public abstract class AdProvider : MonoBehaviour
{
    public System.Action OnAdLoaded;
    public System.Action OnExtAdFailed;
    public System.Action OnVideoAdClosed;

    private static AdProvider _instance = null;

    private Transform videoAdBackgroundPrefab;

    public static AdProvider instance
    {
        get
        {
            return _instance;
        }
    }

    protected abstract void init();

    public abstract void ShowBannerAdBottom();
    public abstract void ShowBannerAdTop();

    public abstract void HideBannerAd();
    
    public void ShowVideoScreen()
    {
        if (videoAdBackgroundPrefab != null)
        {
            Instantiate(videoAdBackgroundPrefab);
        }

        ShowVideoAd();
    }

    public void ShowRewardedVideoScreen()
    {
        if (videoAdBackgroundPrefab != null)
        {
            Instantiate(videoAdBackgroundPrefab);
        }

        ShowRewardedVideoAd();
    }

    protected void Awake()
	{
        // A later provider destroys its whole GameObject and returns before it touches _instance,
        // so the first provider created keeps the slot.
        if (_instance != null)
        {
            Debug.LogError("There can only be one AdProvider. It will be kept through all scenes. Self-destructing.", gameObject);
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        DontDestroyOnLoad(gameObject);

        // If the resource is missing, this stays null and the Show...Screen methods skip the
        // background and only request the ad.
        videoAdBackgroundPrefab = Resources.Load<Transform>("Ads/VideoAdBackground");
    }

    protected void Start()
    {
        init();
    }
    
    protected abstract void ShowVideoAd();
    protected abstract void ShowRewardedVideoAd();

    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }

    public void testAd()
    {
    }
}
