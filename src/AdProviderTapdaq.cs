/*
 * Connects the ad service to the Tapdaq SDK. Show requests only ask the SDK to load, and the ad is
 * actually shown in HandleAdAvailable once the SDK reports that type as ready. Banner calls record
 * the wanted position and whether showing is still allowed, because the banner can arrive after
 * HideBannerAd. On Android each video request also starts a timeout that raises OnExtAdFailed
 * unless a will-display, did-display, close, error or not-available callback stops it first. SDK
 * callbacks are hooked in OnEnable and unhooked in OnDisable.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Assertions;

public class AdProviderTapdaq : AdProvider
{
    /// <summary>
    /// Cleared by HideBannerAd so that a banner finishing its load afterwards is not shown.
    /// </summary>
    bool enableShowBanner;

    /// <summary>
    /// Set by the last banner call and read only when the banner load completes.
    /// </summary>
    Tapdaq.TDBannerPosition nextBannerPosition;

    /// <summary>
    /// Seconds to wait on Android before a video request counts as failed; the default is 5.
    /// </summary>
    [SerializeField] private float _rewardedVideoTimeout = 5f;

    private Coroutine _timeoutRoutine;

    protected override void init()
    {
        Tapdaq.AdManager.Init();
    }

    protected override void ShowVideoAd()
    {
        Debug.Log("Showing video ad");

        Tapdaq.AdManager.LoadVideo();
        if (Application.platform == RuntimePlatform.Android)
        {
            // Any earlier timeout is stopped first so that only one runs, and the new one is kept
            // so that later callbacks can cancel it.
            StopTimeoutRoutine();
            _timeoutRoutine = StartCoroutine(VideoAdTimeoutRoutine());
        }
    }

    protected override void ShowRewardedVideoAd()
    {
        Debug.Log("Showing rewarded video ad");

        Tapdaq.AdManager.LoadRewardedVideo();
        if (Application.platform == RuntimePlatform.Android)
        {
            StopTimeoutRoutine();
            _timeoutRoutine = StartCoroutine(VideoAdTimeoutRoutine());
        }
    }

    /// <summary>
    /// The same routine serves both plain and rewarded videos, and after the wait it reports
    /// failure even though the ad was only requested, so a callback must stop it before then.
    /// </summary>
    private System.Collections.IEnumerator VideoAdTimeoutRoutine()
    {
        yield return new WaitForSeconds(_rewardedVideoTimeout);

        Debug.LogError("Timeout when waiting for rewarded video. Throwing fail event");

        if (OnExtAdFailed != null)
        {
            OnExtAdFailed();
        }
    }

    private void StopTimeoutRoutine()
    {
        if (_timeoutRoutine != null)
        {
            StopCoroutine(_timeoutRoutine);
            // Nulled so that later calls skip the stop until a new timeout starts.
            _timeoutRoutine = null;
        }
    }

    public override void ShowBannerAdTop()
    {
        enableShowBanner = true;
        showBanner(Tapdaq.TDBannerPosition.TOP);
    }

    public override void ShowBannerAdBottom()
    {
        enableShowBanner = true;
        showBanner(Tapdaq.TDBannerPosition.BOTTOM);
    }

    private void showBanner(Tapdaq.TDBannerPosition bannerPosition)
    {
        nextBannerPosition = bannerPosition;
        // Only requests the banner. It appears later in HandleAdAvailable at nextBannerPosition,
        // so calling Top and then Bottom before the load finishes shows it at the bottom.
        Tapdaq.AdManager.RequestBanner(Tapdaq.TDMBannerSize.BANNER);
    }


    public override void HideBannerAd()
    {
        enableShowBanner = false;
        Tapdaq.AdManager.HideBanner();
    }

    protected override void OnEnable()
    {
        Tapdaq.TDCallbacks.AdAvailable += HandleAdAvailable;
        Tapdaq.TDCallbacks.AdNotAvailable += HandleAdNotAvailable;
        Tapdaq.TDCallbacks.AdError += HandleTapdaqAdError;
        Tapdaq.TDCallbacks.AdClosed += HandleTapdaqVideoAdClosed;
        Tapdaq.TDCallbacks.AdDidDisplay += HandleAdDidDisplay;
        Tapdaq.TDCallbacks.AdWillDisplay += HandleAdWillDisplay;
    }

    protected override void OnDisable()
    {
        Tapdaq.TDCallbacks.AdAvailable -= HandleAdAvailable;
        Tapdaq.TDCallbacks.AdNotAvailable -= HandleAdNotAvailable;
        Tapdaq.TDCallbacks.AdError -= HandleTapdaqAdError;
        Tapdaq.TDCallbacks.AdClosed -= HandleTapdaqVideoAdClosed;
        Tapdaq.TDCallbacks.AdDidDisplay -= HandleAdDidDisplay;
        Tapdaq.TDCallbacks.AdWillDisplay -= HandleAdWillDisplay;
    }

    void HandleAdAvailable(Tapdaq.TDAdEvent e)
    {
        // Fires for every available type, banners included, before the type is checked.
        if (OnAdLoaded != null)
        {
            OnAdLoaded();
        }

        Tapdaq.TDAdType type = e.GetTypeOfEvent();

        // Becoming available leads straight to display, so a loaded video or rewarded video needs
        // no further call to be shown.
        if (type == Tapdaq.TDAdType.VIDEO)
        {
            Tapdaq.AdManager.ShowVideo();
        }
        else if (type == Tapdaq.TDAdType.REWARDED_VIDEO)
        {
            Tapdaq.AdManager.ShowRewardVideo();
        }
        else if (type == Tapdaq.TDAdType.BANNER)
        {
            // Skipped after HideBannerAd, so a banner that loads late stays hidden.
            if (enableShowBanner && Tapdaq.AdManager.IsBannerReady())
            {
                Tapdaq.AdManager.ShowBanner(nextBannerPosition);
            }
        }
    }

    /// <summary>
    /// Stopping the timeout here keeps a video that starts displaying within the wait from also
    /// being reported as failed.
    /// </summary>
    void HandleAdWillDisplay(Tapdaq.TDAdEvent pEvent)
    {
        StopTimeoutRoutine();
    }

    /// <summary>
    /// Stops the timeout first, so this request is not also failed by it. A banner raises no
    /// failure and keeps a pending video's timeout, since OnExtAdFailed is read as the video's.
    /// </summary>
    void HandleAdNotAvailable(Tapdaq.TDAdEvent pEvent)
    {
        if (pEvent.GetTypeOfEvent() == Tapdaq.TDAdType.BANNER)
        {
            return;
        }

        StopTimeoutRoutine();

        if (this.OnExtAdFailed != null)
        {
            this.OnExtAdFailed();
        }
    }

    void HandleAdDidDisplay(Tapdaq.TDAdEvent pEvent)
    {
        StopTimeoutRoutine();
    }

    void HandleTapdaqAdError(Tapdaq.TDAdEvent e)
    {
        // Banner errors return early, so they neither raise OnExtAdFailed nor cancel a pending
        // video timeout.
        if (e.GetTypeOfEvent() == Tapdaq.TDAdType.BANNER)
        {
            return;
        }

        StopTimeoutRoutine();

        if (this.OnExtAdFailed != null)
        {
            this.OnExtAdFailed();
        }
    }

    void HandleTapdaqVideoAdClosed(Tapdaq.TDAdEvent e)
    {
        // Runs for any closed ad type, since the event's type is not checked here.
        StopTimeoutRoutine();

        if (this.OnVideoAdClosed != null)
        {
            this.OnVideoAdClosed();
        }
    }
}
