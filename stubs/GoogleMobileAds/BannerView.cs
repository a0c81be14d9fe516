// Stands in for the GoogleMobileAds 3.x plugin's BannerView: loads on a later frame; Show/Hide/Destroy are logged.
using System;
using UnityEngine;

#pragma warning disable CS0067 // failure events: subscribed by the game, never raised here

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly AdSize size;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// adUnitId and position are ignored here; the real plugin requests ads for that unit and
        /// places the banner there.
        /// </summary>
        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { size = adSize; }

        public void LoadAd(AdRequest request)
        {
            EngineLoop.Schedule(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public float GetHeightInPixels() { return size.Height * Screen.dpi / 160f; }

        public void Show() { EngineLoop.Log("AdMob: banner shown (" + GetHeightInPixels() + " px)"); }

        public void Hide() { EngineLoop.Log("AdMob: banner hidden"); }

        public void Destroy() { EngineLoop.Log("AdMob: banner destroyed"); }
    }
}
