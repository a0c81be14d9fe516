// Stands in for the GoogleMobileAds 3.x plugin (GoogleMobileAds.Api): the request, sizes and event arguments the game uses.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            /// <summary>
            /// Ignores the id, unlike the plugin, which adds it to the request's test devices.
            /// </summary>
            public Builder AddTestDevice(string deviceId) { return this; }

            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(50);
        public static readonly AdSize Leaderboard = new AdSize(90);

        /// <summary>Height in density-independent pixels.</summary>
        public readonly int Height;

        private AdSize(int height) { Height = height; }
    }

    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class Reward : EventArgs { }
}
