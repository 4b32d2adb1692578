/*
 * Drives the Google Mobile Ads banner, interstitial and rewarded video. Init starts the SDK and
 * hooks the shared rewarded-video object. RequestBannerAd then loads the banner and, through
 * RequestInterstitialAd, the interstitial, which loads a new one each time it closes. Banner and
 * interstitial depend on AdsOn, while the rewarded video needs only the SDK switch. A rewarded
 * request passes through the wait, show and paid flags: a load, a failure or the timeout ends the
 * wait, the reward handler pays the asking screen once, and a failure opens the ad-fail popup of
 * the current scene.
 */
using System;
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The ad network: a banner, an interstitial (requested again each time it closes) and the
/// rewarded videos, whose reward goes to the screen that asked for it.
/// </summary>
public class AdsManager : MonoBehaviour
{
    /// <summary>
    /// Current banner; replaced on each RequestBannerAd and null after DestroyBannerAd.
    /// </summary>
    private BannerView                          bannerView;
    /// <summary>
    /// Current interstitial with its load-fail and close handlers attached; null when none was
    /// requested or after DestroyInterstitialAd.
    /// </summary>
    private InterstitialAd                      interstitial;
    /// <summary>
    /// The SDK's single rewarded-video object, set in Init; while it is null, each
    /// ShowRewardBasedVideoAd goes straight to the fail popup.
    /// </summary>
    private RewardBasedVideoAd                  rewardBasedVideo;

    /// <summary>
    /// Read through CompleteInterstitialAd; false only from the Show call until the ad closes,
    /// fails to load or is destroyed, and true at the start so a caller with nothing shown goes on.
    /// </summary>
    private bool                                interstitialComplete    = true;

    /// <summary>
    /// True between a rewarded LoadAd and its first outcome (loaded, failed or timeout); whichever
    /// comes first clears it, so the others are ignored.
    /// </summary>
    private bool                                rewardVideoWait;
    /// <summary>
    /// True while a rewarded video shown by this class is open; the reward and close handlers act
    /// only then.
    /// </summary>
    private bool                                rewardVideoShow;
    /// <summary>
    /// Set by the first reward of a showing, so a repeated reward event pays nothing more and the
    /// close handler knows the video was finished.
    /// </summary>
    private bool                                rewardVideoPaid;
    /// <summary>
    /// Chooses both the screen that is paid and the index into the rewarded ad unit id array.
    /// </summary>
    private GameConsts.REWARDVIDEO_TYPE         rewardVideoType;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        // The rewarded video is one object for the whole app, so its handlers are taken off here.
        if (rewardBasedVideo != null)
        {
            rewardBasedVideo.OnAdLoaded             -= HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdFailedToLoad       -= HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdRewarded           -= HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed             -= HandleRewardBasedVideoClosed;
            rewardBasedVideo                        = null;
        }

        // Both destroys check for null first, so this runs even when nothing was ever requested.
        DestroyBannerAd();
        DestroyInterstitialAd();
    }

    /// <summary>
    /// Without this call rewardBasedVideo stays null and every rewarded request fails at once.
    /// </summary>
    public void Init()
    {
        if (!GameConsts.GoogleAdsEnabled)
        {
            return;
        }

        // Any platform other than an iPhone player, the editor included, uses the Android app id.
        MobileAds.Initialize(IsIos() ? GameConsts.iOS_Ads_AppId : GameConsts.Android_Ads_AppId);

        rewardBasedVideo                            = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdLoaded                 += HandleRewardBasedVideoLoaded;
        rewardBasedVideo.OnAdFailedToLoad           += HandleRewardBasedVideoFailedToLoad;
        rewardBasedVideo.OnAdRewarded               += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed                 += HandleRewardBasedVideoClosed;
    }

    //******************************************************************
    // Banner
    public void RequestBannerAd()
    {
        // Loads neither banner nor interstitial when the SDK is off or the save has removed ads.
        if (!AdsOn())
        {
            return;
        }

        // Any earlier banner is destroyed first, so repeated calls keep a single banner.
        DestroyBannerAd();

        string adUnitId                             = IsIos() ? GameConsts.iOS_Banner_AdUnitId : GameConsts.Android_Banner_AdUnitId;
        bannerView                                  = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(CreateAdRequest());

        // The save is known now: the interstitial is loaded only for a player who still has ads.
        RequestInterstitialAd();
    }

    public void DestroyBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Destroy();
            bannerView                              = null;
        }
    }

    //******************************************************************
    // Interstitial
    private void RequestInterstitialAd()
    {
        if (!AdsOn())
        {
            return;
        }

        // Drops the old ad together with its handlers; this also sets interstitialComplete back to
        // true.
        DestroyInterstitialAd();

        string adUnitId                             = IsIos() ? GameConsts.iOS_Interstitial_AdUnitId : GameConsts.Android_Interstitial_AdUnitId;
        interstitial                                = new InterstitialAd(adUnitId);
        // Both handled events mark the interstitial complete; the close also loads the next one.
        interstitial.OnAdFailedToLoad               += HandleInterstitialFailedToLoad;
        interstitial.OnAdClosed                     += HandleInterstitialClosed;
        interstitial.LoadAd(CreateAdRequest());
    }

    public bool ReadyInterstitialAd()
    {
        // False when ads are off, when none was requested or while it is still loading.
        return AdsOn() && interstitial != null && interstitial.IsLoaded();
    }

    public void ShowInterstitialAd()
    {
        if (ReadyInterstitialAd())
        {
            // Cleared before Show, so a caller polling CompleteInterstitialAd waits until the
            // close or fail handler sets it again.
            interstitialComplete                    = false;
            interstitial.Show();
        }
        else
        {
            // Nothing to show: whoever waits for it may go on.
            interstitialComplete                    = true;
        }
    }

    /// <summary>
    /// True once the shown interstitial closed or could not be had.
    /// </summary>
    public bool CompleteInterstitialAd()
    {
        return interstitialComplete;
    }

    public void DestroyInterstitialAd()
    {
        if (interstitial != null)
        {
            // Handlers come off before Destroy, so this ad's later events no longer reach this
            // class.
            interstitial.OnAdFailedToLoad           -= HandleInterstitialFailedToLoad;
            interstitial.OnAdClosed                 -= HandleInterstitialClosed;
            interstitial.Destroy();
            interstitial                            = null;
        }

        // Set even when there was nothing to destroy, so a waiting caller is released.
        interstitialComplete                        = true;
    }

    private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // A failed load only releases the waiter; no new request is made here.
        interstitialComplete                        = true;
    }

    private void HandleInterstitialClosed(object sender, EventArgs args)
    {
        interstitialComplete                        = true;

        // The next one is loaded at once, ready for its turn.
        RequestInterstitialAd();
    }

    //******************************************************************
    // Rewarded video (shown whether or not the ads were removed)
    public void ShowRewardBasedVideoAd(GameConsts.REWARDVIDEO_TYPE type)
    {
        // Each request starts clean: the paid and show flags of any earlier video are cleared.
        rewardVideoType                             = type;
        rewardVideoPaid                             = false;
        rewardVideoShow                             = false;

        // Rewarded videos ignore the save's no-ads flag; only the SDK switch and Init count.
        if (!GameConsts.GoogleAdsEnabled || rewardBasedVideo == null)
        {
            FailRewardBasedVideoAd();
            return;
        }

        // One ad unit per reward type, indexed by the enum's value; for example, a type whose
        // value is 2 loads adUnitIds[2].
        string[] adUnitIds                          = IsIos() ? GameConsts.iOS_RewardBasedVideo_AdUnitId : GameConsts.Android_RewardBasedVideo_AdUnitId;

        // Stops an earlier timeout so it cannot fail this new request; every other coroutine on
        // this component stops as well.
        StopAllCoroutines();
        rewardVideoWait                             = true;
        rewardBasedVideo.LoadAd(CreateAdRequest(), adUnitIds[(int)type]);

        // If a handler already cleared the wait during LoadAd, no timeout is started.
        if (rewardVideoWait)
        {
            StartCoroutine(CoRewardBasedVideoWait());
        }
    }

    /// <summary>
    /// A video that neither loads nor fails within AdsWaitTime counts as failed.
    /// </summary>
    private IEnumerator CoRewardBasedVideoWait()
    {
        // Real time, so a game paused with timeScale 0 does not stretch the wait.
        yield return new WaitForSecondsRealtime(GameConsts.AdsWaitTime);

        // Fails only when neither the loaded nor the failed handler ended the wait in the
        // meantime.
        if (rewardVideoWait)
        {
            rewardVideoWait                         = false;
            FailRewardBasedVideoAd();
        }
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        // Ignores loads nobody waits for, such as one that arrives after the timeout already
        // failed the request.
        if (!rewardVideoWait)
        {
            return;
        }

        rewardVideoWait                             = false;
        // Marks the showing, so the reward and close events that follow are accepted.
        rewardVideoShow                             = true;
        rewardBasedVideo.Show();
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        if (!rewardVideoWait)
        {
            return;
        }

        rewardVideoWait                             = false;
        FailRewardBasedVideoAd();
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // Pays only for a video this class showed, and at most once per request.
        if (!rewardVideoShow || rewardVideoPaid)
        {
            return;
        }

        rewardVideoPaid                             = true;
        // The amount is truncated; for example, 2.9 gives 2.
        int amount                                  = (int)args.Amount;

        // Counted in memory only; this method does not call DataSave.
        Singleton<WindIsComing>.Instance.Data.Save.total_ads++;

        MainScene scene                             = Singleton<WindIsComing>.Instance.Scene;
        // DIAMOND pays the title shop or, outside the title, the game-over screen; GLIDER pays the
        // slot of the glider selected in the shop; CONTINUE pays the continue screen; any other
        // type is counted but paid nowhere.
        if (rewardVideoType == GameConsts.REWARDVIDEO_TYPE.DIAMOND)
        {
            if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
            {
                scene.Title.shopUI.GoAds(amount);
            }
            else
            {
                scene.Game.gameoverUI.GoAds(amount);
            }
        }
        else if (rewardVideoType == GameConsts.REWARDVIDEO_TYPE.GLIDER)
        {
            scene.Title.shopUI.gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx].GoAdsReward(amount);
        }
        else if (rewardVideoType == GameConsts.REWARDVIDEO_TYPE.CONTINUE)
        {
            scene.Game.continueUI.GoContinue(amount);
        }
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Ignores the close of a video this class did not show.
        if (!rewardVideoShow)
        {
            return;
        }

        rewardVideoShow                             = false;

        // Closed before its end: the continue countdown goes on.
        if (!rewardVideoPaid && rewardVideoType == GameConsts.REWARDVIDEO_TYPE.CONTINUE)
        {
            Singleton<WindIsComing>.Instance.Scene.Game.continueUI.GoResume();
        }
    }

    private void FailRewardBasedVideoAd()
    {
        // Stops the timeout so it cannot report a second failure.
        StopAllCoroutines();

        MainScene scene                             = Singleton<WindIsComing>.Instance.Scene;
        // On the title the popup opens through TitleUI; in a game the popup layer and its ad-fail
        // popup are switched on here.
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
        {
            scene.Title.GoAdsFailPopup();
        }
        else
        {
            scene.Game.popupUI.gameObject.SetActive(true);
            scene.Game.popupUI.adsFailPopup.gameObject.SetActive(true);
            scene.Game.popupUI.adsFailPopup.Reset();

            // A failed continue video also reports to the continue screen through FailContinue.
            if (rewardVideoType == GameConsts.REWARDVIDEO_TYPE.CONTINUE)
            {
                scene.Game.continueUI.FailContinue();
            }
        }
    }

    //******************************************************************
    private AdRequest CreateAdRequest()
    {
        // Each listed advertising id is registered as a test device; an empty list gives a plain
        // request.
        AdRequest.Builder builder                   = new AdRequest.Builder();
        for (int i = 0; i < GameConsts.GoogleAds_AdvertisingId.Length; i++)
        {
            builder.AddTestDevice(GameConsts.GoogleAds_AdvertisingId[i]);
        }
        return builder.Build();
    }

    /// <summary>
    /// Banner and interstitial only: they stop once the ads were removed.
    /// </summary>
    private bool AdsOn()
    {
        // Both the build switch and the save's ads flag must be true.
        return GameConsts.GoogleAdsEnabled && Singleton<WindIsComing>.Instance.Data.Save.ads;
    }

    private bool IsIos()
    {
        // Anything other than an iPhone player build uses the Android ids.
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }
}
