/*
 * Runs the title login sequence. Reset fades the title in, raises the loading overlay and asks
 * Social to sign in. LoginSuccess starts the data load, and DataLoadSuccess finishes setup and
 * hands control to the title. Both failure handlers drop the overlay and show a popup.
 */
using UnityEngine;

public class TitleLoginUI : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init. Calling Reset before Init leaves it null, and CoReset then fails on the
    /// alpha write.
    /// </summary>
    private UIWidget uiWidget;

    public UILabel ver;

    #region TITLE & UI & PATCH
    public bool Authenticated;
    #endregion

    #region AWAKE
    void Awake()
    {
        ver.text = "Ver 1.0.1(" + 4 + ")";
    }

    void Start()
    {
    }
    #endregion

    #region UPDATE
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits only while the loading overlay's collider is off.
            if (Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable() == true)
            {
                Application.Quit();
            }
        }
    }
    #endregion

    #region ON ENABLE & DISABLE
    void OnEnable()
    {
    }

    void OnDisable()
    {
        // Stopping coroutines here abandons a pending sign-in fade or ad wait if the panel is
        // disabled mid-sequence.
        StopAllCoroutines();
    }
    #endregion

    #region PUBLIC METHODS
    public void Init()
    {
        uiWidget = GetComponent<UIWidget>();
    }

	public void Reset()
	{
		Debug.LogError("TitleLogin Reset");
        StartCoroutine(CoReset());
	}

    System.Collections.IEnumerator CoReset()
	{
		yield return new WaitForEndOfFrame();

		uiWidget.alpha = 1;
		yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(true, Singleton<WindIsComing>.Instance.Scene.Title.uiWidget, null));

        // Loading.FadeIn ends with Loading.Reset, so Show is called again to keep input blocked
        // while sign-in runs.
        Singleton<WindIsComing>.Instance.Scene.Loading.Show();        
        SignIn();
	}

    public void SignIn()
    {
        Singleton<WindIsComing>.Instance.Social.SignIn();
    }

    public void LoginSuccess()
    {
        DataLoad();
    }

    public void LoginFail()
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
        Singleton<WindIsComing>.Instance.Scene.Title.GoLoginFailPopup();
    }

    public void DataLoad()
    {
        Singleton<WindIsComing>.Instance.Data.DataLoad();
    }

    public void DataLoadSuccess()
    {
        Singleton<WindIsComing>.Instance.InApp.Init();

        StartCoroutine(CoDataLoadSuccess());
    }

    System.Collections.IEnumerator CoDataLoadSuccess()
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.Show();
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayBgm();

        if (Singleton<WindIsComing>.Instance.Data.Save.ads)
        {
            Singleton<WindIsComing>.Instance.Ads.RequestBannerAd();

            if (Singleton<WindIsComing>.Instance.Ads.ReadyInterstitialAd())
            {
                Singleton<WindIsComing>.Instance.Ads.ShowInterstitialAd();
                // Waits one frame at a time until the interstitial reports complete, so the title
                // is not reset while the ad is up.
                while (Singleton<WindIsComing>.Instance.Ads.CompleteInterstitialAd() == false)
                {
                    yield return null;
                }
            }
        }

        Singleton<WindIsComing>.Instance.Social.ReportAchievements();

        Singleton<WindIsComing>.Instance.Scene.Common.gameObject.SetActive(true);
        Singleton<WindIsComing>.Instance.Scene.Common.Reset();
        Singleton<WindIsComing>.Instance.Scene.Glider.SetGlider(Singleton<WindIsComing>.Instance.Data.Save.glider_idx);

        // The overlay is dropped before Title.Reset(false) hands control back to the title.
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
        Singleton<WindIsComing>.Instance.Scene.Title.Reset(false);
    }

    public void DataLoadFail()
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
        Debug.LogError("TitleLoginUI DataLoadFail");

        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
        Singleton<WindIsComing>.Instance.Scene.Title.GoDataLoadFailPopup();
    }

    void Back()
    {
    }
    #endregion
}
