// Stand-in for the Tapdaq ad network: loads answer on the next frame, shown videos close a frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Tapdaq
{
    public enum TDAdType { BANNER, VIDEO, REWARDED_VIDEO }
    public enum TDBannerPosition { TOP, BOTTOM }
    public enum TDMBannerSize { BANNER }

    public class TDAdEvent
    {
        private readonly TDAdType _type;
        public TDAdEvent(TDAdType pType) { _type = pType; }
        public TDAdType GetTypeOfEvent() { return _type; }
    }

    public static class TDCallbacks
    {
        /// <summary>
        /// Nothing in this stub raises AdError; Tapdaq raises it when an ad request or display runs
        /// into an error.
        /// </summary>
        public static event Action<TDAdEvent> AdAvailable, AdNotAvailable, AdError, AdClosed, AdDidDisplay, AdWillDisplay;

        static TDCallbacks() { StubEngine.OnReset += () => AdAvailable = AdNotAvailable = AdError = AdClosed = AdDidDisplay = AdWillDisplay = null; }

        internal static void Available(TDAdType t) { Raise(AdAvailable, t); }
        internal static void NotAvailable(TDAdType t) { Raise(AdNotAvailable, t); }
        internal static void Closed(TDAdType t) { Raise(AdClosed, t); }
        internal static void WillDisplay(TDAdType t) { Raise(AdWillDisplay, t); }
        internal static void DidDisplay(TDAdType t) { Raise(AdDidDisplay, t); }

        private static void Raise(Action<TDAdEvent> pEvent, TDAdType pType)
        {
            if (pEvent != null) pEvent(new TDAdEvent(pType));
        }
    }

    public static class AdManager
    {
        // Stand-in only: false makes every load report not available (no network).
        public static bool StubAdsAvailable = true;

        private static bool _bannerReady;
        private static readonly List<KeyValuePair<int, Action>> _pending = new List<KeyValuePair<int, Action>>();
        private static TapdaqDriver _driver;

        static AdManager() { StubEngine.OnReset += () => { StubAdsAvailable = true; _bannerReady = false; _pending.Clear(); _driver = null; }; }

        public static void Init() { Debug.Log("Tapdaq: init"); }
        public static void LoadVideo() { Load(TDAdType.VIDEO); }
        public static void LoadRewardedVideo() { Load(TDAdType.REWARDED_VIDEO); }
        public static void RequestBanner(TDMBannerSize size) { Load(TDAdType.BANNER); }
        public static bool IsBannerReady() { return _bannerReady; }
        public static void ShowVideo() { Show(TDAdType.VIDEO); }
        public static void ShowRewardVideo() { Show(TDAdType.REWARDED_VIDEO); }
        public static void ShowBanner(TDBannerPosition position) { Debug.Log("Tapdaq: banner shown at " + position); }
        public static void HideBanner() { Debug.Log("Tapdaq: banner hidden"); }

        private static void Load(TDAdType pType)
        {
            bool available = StubAdsAvailable;
            NextFrame(() =>
            {
                if (!available) { TDCallbacks.NotAvailable(pType); return; }
                if (pType == TDAdType.BANNER) _bannerReady = true;
                TDCallbacks.Available(pType);
            });
        }

        /// <summary>
        /// Shows and reports display even when nothing was loaded, and closes by itself one frame
        /// later with no user action; Tapdaq shows only an ad that has loaded.
        /// </summary>
        private static void Show(TDAdType pType)
        {
            TDCallbacks.WillDisplay(pType);
            TDCallbacks.DidDisplay(pType);
            Debug.Log("Tapdaq: showing " + (pType == TDAdType.VIDEO ? "video" : "rewarded video"));
            NextFrame(() => TDCallbacks.Closed(pType));
        }

        private static void NextFrame(Action pAction)
        {
            if (_driver == null) _driver = new GameObject("~Tapdaq").AddComponent<TapdaqDriver>();
            _pending.Add(new KeyValuePair<int, Action>(StubEngine.FrameCount, pAction));
        }

        // Runs what was queued in an earlier frame.
        internal static void Tick()
        {
            foreach (var p in _pending.ToArray())
            {
                if (p.Key >= StubEngine.FrameCount) continue;
                _pending.Remove(p);
                p.Value();
            }
        }
    }

    internal class TapdaqDriver : MonoBehaviour
    {
        private void Update() { AdManager.Tick(); }
    }
}
