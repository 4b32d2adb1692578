/*
 * Runs the title screens on top of the shared 3D scene. Init sets up the sub-screens, hides
 * everything and hooks the three start buttons. GoLoginUI shows only the login screen, while
 * Reset, after loading or after a run, rebuilds the scenery and fades in the start screen. Each
 * start button plays a sound and fades the start screen out in a coroutine before opening play,
 * settings or shop. ShowOnly keeps at most one of the five screens active and resets the popup
 * layer, and most popup methods pass straight on to TitlePopupUI.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The title scene's screens: login, the start screen with its play, setting and shop buttons,
/// settings, shop, help and the popups. At most one screen shows at a time.
/// </summary>
public class TitleUI : MonoBehaviour
{
    /// <summary>
    /// The whole title's widget; its alpha fades the title in and out as one.
    /// </summary>
    public  UIWidget                        uiWidget;
    public  TitleLoginUI                    loginUI;
    public  TitleSettingUI                  settingUI;
    public  TitleShopUI                     shopUI;
    public  TitleHelpUI                     helpUI;
    public  TitlePopupUI                    popupUI;
    /// <summary>
    /// Shown only while the save still has ads.
    /// </summary>
    public  GameObject                      appInfo;

    public  UIWidget                        startUI;
    public  UIButton                        playButton;
    public  UIButton                        settingButton;
    public  UIButton                        shopButton;

    //******************************************************************
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape, which is also the Android back key, opens the exit popup only on the title
            // menu, with the start screen visible and the loading screen accepting input.
            if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE &&
                Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.MENU &&
                startUI.gameObject.activeInHierarchy == true &&
                Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable() == true)
            {
                GoGameExitPopup();
            }
        }
    }

    //******************************************************************
    private void OnDestroy()
    {
        // Removes the same handlers Init added.
        UIEventListener.Get(playButton.gameObject).onClick          -=  OnClick;
        UIEventListener.Get(settingButton.gameObject).onClick       -=  OnClick;
        UIEventListener.Get(shopButton.gameObject).onClick          -=  OnClick;
    }

    //******************************************************************
    public void Init()
    {
        // Settings and shop fetch their widgets in Init, which must come before they are first
        // disabled.
        loginUI.Init();
        settingUI.Init();
        shopUI.Init();
        popupUI.Init();

        // Both widgets start transparent, so the first fade starts from nothing.
        uiWidget.alpha  = 0f;
        startUI.alpha   = 0f;
        // Hides every screen, yet the popup layer is still enabled and reset.
        ShowOnly(null);
        appInfo.SetActive(false);

        // One handler serves all three buttons; OnClick tells them apart by object name.
        UIEventListener.Get(playButton.gameObject).onClick          +=  OnClick;
        UIEventListener.Get(settingButton.gameObject).onClick       +=  OnClick;
        UIEventListener.Get(shopButton.gameObject).onClick          +=  OnClick;
    }

    //******************************************************************
    public void GoLoginUI()
    {
        Singleton<WindIsComing>.Instance.state      = GameConsts.STATE.TITLE;
        Singleton<WindIsComing>.Instance.titleState = GameConsts.TITLE_STATE.LOGIN;

        gameObject.SetActive(true);
        // The title stays transparent during login; the start, setting and shop screens make it
        // opaque again.
        uiWidget.alpha = 0f;
        ShowOnly(loginUI.gameObject);

        // Until the data is loaded, nothing but the login screen shows.
        Singleton<WindIsComing>.Instance.Scene.Common.gameObject.SetActive(false);
        Singleton<WindIsComing>.Instance.Scene.Glider.Show(false);
        Singleton<WindIsComing>.Instance.Scene.Camera.glierCamera.LoginReset();

        loginUI.Reset();
    }

    //******************************************************************
    /// <summary>
    /// The title after the data is loaded (reset false) or after a run (reset true).
    /// </summary>
    public void Reset(bool reset)
    {
        Singleton<WindIsComing>.Instance.state = GameConsts.STATE.TITLE;

        gameObject.SetActive(true);
        ShowOnly(null);
        // The no-ads info shows only while ads are still on.
        appInfo.SetActive(Singleton<WindIsComing>.Instance.Data.Save.ads == false);

        MainScene scene = Singleton<WindIsComing>.Instance.Scene;

        // The glider flies from the start of the z axis again, over the scenery a takeoff hides.
        scene.Glider.Reset();
        scene.Glider.Show(true);
        scene.Ground.Reset();
        scene.Ground.Show(true);
        scene.Cloud.Show(true);
        scene.Effect.ShowGliderDummy(true);
        scene.light.SetActive(true);
        scene.Glider.Title();

        scene.Camera.glierCamera.Reset();
        scene.Camera.glierCamera.TitleReset();

        GoStartUI(reset);
    }

    //******************************************************************
    /// <summary>
    /// Fades the start screen in; with reset the whole title fades in with it.
    /// </summary>
    public void GoStartUI(bool reset)
    {
        Singleton<WindIsComing>.Instance.titleState = GameConsts.TITLE_STATE.MENU;

        gameObject.SetActive(true);
        ShowOnly(startUI.gameObject);

        // The object was activated first because a coroutine cannot start on an inactive object.
        StartCoroutine(CoStartUI(reset));
    }

    //******************************************************************
    private IEnumerator CoStartUI(bool reset)
    {
        // After a run the start screen is set opaque and the whole title fades in; after loading
        // the title is set opaque and only the start screen fades.
        if (reset == true)
        {
            startUI.alpha = 1f;
            yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget));
        }
        else
        {
            uiWidget.alpha = 1f;
            yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, startUI));
        }
    }

    //******************************************************************
    public void GoSettingUI()
    {
        Singleton<WindIsComing>.Instance.titleState = GameConsts.TITLE_STATE.SETTING;

        // Settings and shop make the title opaque at once, without a fade.
        uiWidget.alpha = 1f;
        ShowOnly(settingUI.gameObject);
        settingUI.Reset();
    }

    //******************************************************************
    private void GoShopUI()
    {
        Singleton<WindIsComing>.Instance.titleState = GameConsts.TITLE_STATE.SHOP;

        uiWidget.alpha = 1f;
        ShowOnly(shopUI.gameObject);
        shopUI.Reset();
    }

    //******************************************************************
    private void OnClick(GameObject sender)
    {
        // The match is on GameObject names, so a button renamed in the scene no longer reacts.
        if      (sender.name == "PlayButton")
        {
            GoPlay();
        }
        else if (sender.name == "SettingButton")
        {
            GoSetting();
        }
        else if (sender.name == "ShopButton")
        {
            GoShop();
        }
    }

    //******************************************************************
    private void GoPlay()
    {
        // Every start button plays the same sound and then waits for the start screen to fade out.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        StartCoroutine(CoPlay());
    }

    //******************************************************************
    private IEnumerator CoPlay()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, startUI));
        // Left inactive after the fade; the help screen or the run takes over.
        startUI.gameObject.SetActive(false);

        // The help screen comes before the first flights; a touch on it starts the run.
        if (Singleton<WindIsComing>.Instance.Data.Save.help == true)
        {
            helpUI.gameObject.SetActive(true);
        }
        else
        {
            // With no help due, the scene starts the run directly.
            Singleton<WindIsComing>.Instance.Scene.GoPlay();
        }
    }

    //******************************************************************
    private void GoSetting()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        StartCoroutine(CoSetting());
    }

    //******************************************************************
    private IEnumerator CoSetting()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, startUI));
        GoSettingUI();
    }

    //******************************************************************
    private void GoShop()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        StartCoroutine(CoShop());
    }

    //******************************************************************
    private IEnumerator CoShop()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, startUI));
        GoShopUI();
    }

    //******************************************************************
    /// <summary>
    /// Shows one screen of the title (none for null) and closes the popups.
    /// </summary>
    private void ShowOnly(GameObject screen)
    {
        // Each screen is active only when it is the one passed; null matches none.
        loginUI.gameObject.SetActive(screen == loginUI.gameObject);
        startUI.gameObject.SetActive(screen == startUI.gameObject);
        settingUI.gameObject.SetActive(screen == settingUI.gameObject);
        shopUI.gameObject.SetActive(screen == shopUI.gameObject);
        helpUI.gameObject.SetActive(screen == helpUI.gameObject);

        // The popup layer stays enabled, with its popups reset, whichever screen shows.
        popupUI.gameObject.SetActive(true);
        popupUI.Reset();
    }

    //******************************************************************
    public void GoGameExitPopup()
    {
        // The popup answers back through GoStartUI, which shows the start screen again.
        startUI.gameObject.SetActive(false);
        popupUI.GoGameExitPopup();
    }

    public void GoLoginFailPopup()
    {
        popupUI.GoLoginFailPopup();
    }

    public void GoDataLoadFailPopup()
    {
        popupUI.GoDataLoadFailPopup();
    }

    public void GoDataResetPopup()
    {
        popupUI.GoDataResetPopup();
    }

    public void GoPurchaseFailPopup()
    {
        popupUI.GoPurchaseFailPopup();
    }

    public void GoPurchaseSuccessPopup()
    {
        popupUI.GoPurchaseSuccessPopup();
    }

    public void GoPurchaseAlreadyPopup()
    {
        popupUI.GoPurchaseAlreadyPopup();
    }

    public void GoRestoreSuccessPopup()
    {
        popupUI.GoRestoreSuccessPopup();
    }

    public void GoRestoreFailPopup()
    {
        popupUI.GoRestoreFailPopup();
    }

    public void GoAdsFailPopup()
    {
        // TitlePopupUI has no method for this popup, so it is opened here the way the others are.
        popupUI.Reset();
        // After the reset only the ad-fail popup is switched on and reset.
        popupUI.adsFailPopup.gameObject.SetActive(true);
        popupUI.adsFailPopup.Reset();
    }

    //******************************************************************
    public void GoNoAdsSetting(bool success)
    {
        // Opens settings first, then lets them show the no-ads purchase result.
        GoSettingUI();
        settingUI.GoNoAds(success);
    }

    public void GoNoAdsShop(bool success)
    {
        // Like GoShopUI, except that the shop shows the no-ads result instead of running its
        // Reset.
        Singleton<WindIsComing>.Instance.titleState = GameConsts.TITLE_STATE.SHOP;

        uiWidget.alpha = 1f;
        ShowOnly(shopUI.gameObject);
        shopUI.GoNoAds(success);
    }
}
