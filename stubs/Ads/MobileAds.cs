// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): the app start-up call, the ad
// request, sizes, positions, event arguments, and the settings shared by every ad of this stand-in.
// No network: every load answers at once. GAME_ADS=nofill (read at each load) makes loads fail;
// GAME_AD_REWARD sets a rewarded video's amount (default 1; 0 or less: closed before its end, no
// reward). Every step prints an `ads: ...` line through UnityEngine.Engine.Output.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            StandInAds.Print("initialized " + appId);
        }
    }

    public class AdRequest
    {
        internal readonly List<string> TestDevices;

        private AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices;
        }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        internal readonly int Width;
        internal readonly int Height;

        private AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public enum AdPosition
    {
        Bottom,
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public double Amount { get; set; }
    }

    /// <summary>
    /// The stand-in's own state and settings: the ads shown so far, and Reset() for tests.
    /// </summary>
    public static class StandInAds
    {
        private static readonly List<string> shown = new List<string>();

        /// <summary>What was shown, in order: "banner UNIT", "interstitial UNIT", "rewarded UNIT".</summary>
        public static IList<string> Shown
        {
            get { return shown.AsReadOnly(); }
        }

        /// <summary>Forgets what was shown and drops the rewarded video object (and its handlers).</summary>
        public static void Reset()
        {
            shown.Clear();
            RewardBasedVideoAd.Drop();
        }

        internal static bool NoFill()
        {
            string value = Environment.GetEnvironmentVariable("GAME_ADS");
            return value != null && value.Trim().Equals("nofill", StringComparison.OrdinalIgnoreCase);
        }

        internal static int RewardAmount()
        {
            string value = Environment.GetEnvironmentVariable("GAME_AD_REWARD");
            int amount;
            if (value != null && int.TryParse(value.Trim(), out amount))
            {
                return amount;
            }
            return 1;
        }

        internal static void Record(string what)
        {
            shown.Add(what);
        }

        internal static void Print(string text)
        {
            UnityEngine.Engine.Output("ads: " + text);
        }
    }
}
