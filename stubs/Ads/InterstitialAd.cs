// Stand-in for the Google Mobile Ads interstitial (GoogleMobileAds.Api.InterstitialAd): loads at
// once (or fails to load when GAME_ADS=nofill); Show() opens it and the player closes it at once.
// Prints `ads: interstitial ...` lines.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;
        private bool destroyed;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            if (StandInAds.NoFill())
            {
                loaded = false;
                StandInAds.Print("interstitial " + adUnitId + " no fill");
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
                }
                return;
            }
            loaded = true;
            StandInAds.Print("interstitial " + adUnitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded && !destroyed;
        }

        /// <summary>
        /// Show opens the ad, closes it and raises OnAdClosed before it returns; in the real plugin
        /// the ad stays on screen and OnAdClosed comes when the player dismisses it.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded())
            {
                StandInAds.Print("interstitial " + adUnitId + " not loaded");
                return;
            }
            loaded = false;
            StandInAds.Record("interstitial " + adUnitId);
            StandInAds.Print("interstitial " + adUnitId + " shown");
            StandInAds.Print("interstitial " + adUnitId + " closed");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }
}
