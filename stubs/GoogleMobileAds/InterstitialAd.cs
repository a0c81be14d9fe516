// Stands in for the GoogleMobileAds 3.x plugin's InterstitialAd: loads on a later frame; load and Show are logged.
using System;
using UnityEngine;

#pragma warning disable CS0067 // failure events: subscribed by the game, never raised here

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool loaded;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            EngineLoop.Schedule(() =>
            {
                loaded = true;
                EngineLoop.Log("AdMob: interstitial loaded");
            });
        }

        public bool IsLoaded() { return loaded; }

        public void Show() { EngineLoop.Log("AdMob: interstitial shown"); }

        public void Destroy() { loaded = false; }
    }
}
