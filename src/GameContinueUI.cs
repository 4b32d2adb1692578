/*
 * Runs the continue-offer panel, which fades in, runs a countdown bar and ends in either a
 * continued game or the game-over screen. Reset starts the fade-in and then the timer. Pressing
 * continue freezes the countdown while a rewarded ad is requested, and the ad outcome then calls
 * GoContinue, GoResume or FailContinue. Timer expiry, the close button and Escape all go through
 * GoBack, which fades the panel out before showing game over. The ad outcome handlers stop all
 * coroutines before starting their own, because continueAds and the running coroutines are shared
 * state.
 */
using UnityEngine;
using System.Collections;

public class GameContinueUI : MonoBehaviour 
{
    private UIWidget    uiWidget;

    public UIButton     continueButton;
    public UIButton     closeButton;

    public UISprite     foreground;

    private float       continueTime;

    private bool        continueAds;

    private void Awake()
    {
        Init();
    }

	void Start () 
    {
	}
	
	void Update () 
    {
        // Escape counts only while the loading layer accepts input.
        if (Input.GetKeyDown(KeyCode.Escape) && Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable())
        {
            GoBack();
        }
	}

    void OnEnable()
    {
    
    }

    private void OnDisable()
    {
        // Stopping coroutines and zeroing the bar and alpha lets the next Reset start from a
        // hidden, empty panel.
        StopAllCoroutines();

        foreground.fillAmount = 0f;
        uiWidget.alpha = 0f;
    }

    private void OnDestroy()
    {
        UIEventListener.Get(continueButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(closeButton.gameObject).onClick -= OnClick;
    }
    
    private void Init()
    {
        // The widget comes from this object or a parent, and every fade in this class acts on it.
        uiWidget = GetComponentInParent<UIWidget>();
        UIEventListener.Get(continueButton.gameObject).onClick += OnClick;
        UIEventListener.Get(closeButton.gameObject).onClick += OnClick;
    }

    public void Reset()
    {
        uiWidget.alpha  = 0f;
        foreground.fillAmount = 0f;
        continueAds     = false;

        StartCoroutine(CoReset());
    }

    public void ContinueReset()
    {
    }

    IEnumerator CoReset()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget, null));

        StartCoroutine(CoTimer());
    }

    IEnumerator CoTimer()
    {
        // Each run starts again from the full time, so GoResume and FailContinue give a fresh
        // countdown.
        continueTime    = GameConsts.ContinueTime;
        var amount       = 0.2f;

        while (continueTime > 0f)
        {
            // While an ad is pending, the countdown and the bar freeze.
            if (!continueAds)
            {
                continueTime -= Time.unscaledDeltaTime;
                // The bar fills at 0.2 per second and reaches 1 only as time runs out; with 2.5
                // seconds left it stands at 0.5.
                foreground.fillAmount = 1f - (continueTime * amount);
            }
            yield return new WaitForEndOfFrame();
        }

        foreground.fillAmount = 1f;

        GoBack();
    }

    private void OnClick(GameObject sender)
    {
        // The buttons are told apart by GameObject name, so renaming them breaks this dispatch.
        if (sender.name == "ContinueButton")
        {
            continueTime = GameConsts.ContinueTime;
            continueAds = true;
            Singleton<WindIsComing>.Instance.Ads.ShowRewardBasedVideoAd(GameConsts.REWARDVIDEO_TYPE.CONTINUE);
        }
        else if (sender.name == "CloseButton")
        {
            GoBack();
        }
    }

    public void GoContinue(int reward)
    {
        Singleton<WindIsComing>.Instance.Data.Save.total_continue++;
        Singleton<WindIsComing>.Instance.Data.DataSave();
        continueAds = false;
        // Stopping coroutines here keeps the timer from reaching GoBack while the continue fades
        // out.
        StopAllCoroutines();
        StartCoroutine(CoContinue());
    }

    public void GoResume()
    {
        continueAds = false;
        StopAllCoroutines();
        StartCoroutine(CoTimer());
    }

    public void FailContinue()
    {
        continueAds = false;
        StopAllCoroutines();
        StartCoroutine(CoTimer());
    }

    IEnumerator CoContinue()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, uiWidget, null));

        // The continue count is raised before the scene switches to the continued game.
        Singleton<WindIsComing>.Instance.Data.Glider.continueCount++;

        Singleton<WindIsComing>.Instance.Scene.GoContinue();
    }

    private void GoBack()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);
        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, uiWidget, null));
        Singleton<WindIsComing>.Instance.Scene.Game.GoGameOverUI();
    }
}
