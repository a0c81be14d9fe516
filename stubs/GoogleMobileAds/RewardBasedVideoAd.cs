// Stands in for the GoogleMobileAds 3.x plugin's RewardBasedVideoAd: a video asked for with LoadAd is loaded on a later
// frame; Show of a loaded video raises opening, started, rewarded and closed in turn. Each event is logged.
using System;
using UnityEngine;

#pragma warning disable CS0067 // failure events: subscribed by the game, never raised here

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        public static readonly RewardBasedVideoAd Instance = new RewardBasedVideoAd();

        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        private RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            EngineLoop.Schedule(() =>
            {
                loaded = true;
                EngineLoop.Log("AdMob: rewarded video loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            EngineLoop.Log("AdMob: rewarded video opening");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            EngineLoop.Log("AdMob: rewarded video started");
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            EngineLoop.Log("AdMob: rewarded video rewarded");
            OnAdRewarded?.Invoke(this, new Reward());
            EngineLoop.Log("AdMob: rewarded video closed");
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
