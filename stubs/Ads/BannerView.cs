// Stand-in for the Google Mobile Ads banner (GoogleMobileAds.Api.BannerView): loads at once and
// shows itself, or finds no fill when GAME_ADS=nofill; prints `ads: banner ...` lines.
namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string adUnitId;
        private readonly AdSize adSize;
        private readonly AdPosition position;
        private bool shown;
        private bool destroyed;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            this.adSize = adSize;
            this.position = position;
        }

        /// <summary>
        /// The request is ignored here; the real plugin sends it, and the banner appears only after
        /// the network answers.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (destroyed)
            {
                return;
            }
            if (StandInAds.NoFill())
            {
                StandInAds.Print("banner " + adUnitId + " no fill");
                return;
            }
            shown = true;
            StandInAds.Record("banner " + adUnitId);
            StandInAds.Print("banner " + adUnitId + " shown (" + adSize.Width + "x" + adSize.Height + ", " + position.ToString().ToLowerInvariant() + ")");
        }

        public void Destroy()
        {
            if (destroyed)
            {
                return;
            }
            destroyed = true;
            if (shown)
            {
                shown = false;
                StandInAds.Print("banner " + adUnitId + " removed");
            }
        }
    }
}
