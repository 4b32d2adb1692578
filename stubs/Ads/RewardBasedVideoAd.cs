// Stand-in for the Google Mobile Ads rewarded video (GoogleMobileAds.Api.RewardBasedVideoAd, one
// object for the app): loads at once (or fails to load when GAME_ADS=nofill); Show() plays it,
// pays its reward (GAME_AD_REWARD, default 1; 0 or less: closed before its end, no reward) and
// closes. Prints `ads: rewarded video ...` lines.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        private string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        internal static void Drop()
        {
            instance = null;
        }

        /// <summary>
        /// The request is ignored and the answer comes within this call; the real plugin loads over
        /// the network and raises OnAdLoaded or OnAdFailedToLoad later.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            if (StandInAds.NoFill())
            {
                loaded = false;
                StandInAds.Print("rewarded video " + adUnitId + " no fill");
                if (OnAdFailedToLoad != null)
                {
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs());
                }
                return;
            }
            loaded = true;
            StandInAds.Print("rewarded video " + adUnitId + " loaded");
            if (OnAdLoaded != null)
            {
                OnAdLoaded(this, EventArgs.Empty);
            }
        }

        public void Show()
        {
            if (!loaded)
            {
                StandInAds.Print("rewarded video not loaded");
                return;
            }
            loaded = false;
            string unit = adUnitId;
            StandInAds.Record("rewarded " + unit);
            StandInAds.Print("rewarded video " + unit + " shown");

            // The amount is read from GAME_AD_REWARD, not from the ad unit's settings as in the
            // real plugin.
            int amount = StandInAds.RewardAmount();
            if (amount > 0)
            {
                StandInAds.Print("rewarded video " + unit + " reward " + amount);
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward { Amount = amount });
                }
            }
            else
            {
                StandInAds.Print("rewarded video " + unit + " closed before its end");
            }

            StandInAds.Print("rewarded video " + unit + " closed");
            if (OnAdClosed != null)
            {
                OnAdClosed(this, EventArgs.Empty);
            }
        }
    }
}
