/*
 * Runs the title screen's settings panel. Init must run first: it caches the widget and routes
 * every button's click into OnClick, which picks a handler by the clicked object's name. The
 * handlers toggle saved flags, play feedback sounds and swap between the menu, my-info and credit
 * sub-panels. Reset rebuilds the panel from the shared save data, fills two parallel info labels,
 * and fades the widget in from zero alpha. Back from the top menu saves the data and fades out
 * before handing control to the title start UI. Disabling the object stops any running fade and
 * re-hides the widget.
 */
using System.Collections;
using UnityEngine;

public class TitleSettingUI : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init, yet OnDisable and Reset both write its alpha, so Init has to have run
    /// before the panel is first reset or disabled.
    /// </summary>
    private UIWidget                        uiWidget;
                                    
    public  GameObject                      menu;
    public  GameObject                      credit;
    public  GameObject                      myInfo;
    public  UIButton                        backButton;
    public  UIButton                        creditButton;
    public  GameObject                      noAds;
    public  GameObject                      restore;
    public  GameObject                      reset;
    public  GameObject                      bgmOff;
    public  GameObject                      soundOff;
    public  GameObject                      vibOff;
    public  GameObject                      signOut;
    public  UIButton                        bgmButton;
    public  UIButton                        soundButton;
    public  UIButton                        vibButton;
    public  UIButton                        restoreButton;
    public  UIButton                        resetButton;
    public  UIButton                        myInfoButton;
    public  UIButton                        helpButton;
    public  UIButton                        noAdsButton;
    public  UIButton                        signOutButton;
    public  UILabel                         myDataNameLabel;
    public  UILabel                         myDataInfoLabel;
  
    
    //******************************************************************
    private void Awake() 
    {
        
    }     
    
    //******************************************************************
    private void Start() 
    {
        
    }         
    
    //******************************************************************
    private void Update() 
    {
        // Escape does the same as the Back button, but only while the loading layer reports input
        // enabled; otherwise the key press is ignored.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable() == true)
            {
                GoBack();
            }
        }
    } 
    
    //******************************************************************
    private void OnEnable() 
    {

    }       
    
    //******************************************************************
    private void OnDisable() 
    {
        // Stops any fade still running so it cannot keep changing alpha after the panel is hidden.
        // Zeroing alpha means the next Reset starts from invisible, and the credit overlay is
        // closed so it is not left open when the panel comes back.
        StopAllCoroutines();
        uiWidget.alpha  = 0.0f;
        credit.SetActive(false);
    }      

    //******************************************************************
    private void OnDestroy()
    {
        // Mirrors the subscriptions made in Init one for one, so the button objects' listeners
        // stop calling OnClick on this destroyed component.
        UIEventListener.Get(backButton.gameObject).onClick          -=  OnClick;
        UIEventListener.Get(creditButton.gameObject).onClick        -=  OnClick;
        UIEventListener.Get(bgmButton.gameObject).onClick           -=  OnClick;
        UIEventListener.Get(soundButton.gameObject).onClick         -=  OnClick;
        UIEventListener.Get(vibButton.gameObject).onClick           -=  OnClick;
        UIEventListener.Get(restoreButton.gameObject).onClick       -=  OnClick;
        UIEventListener.Get(resetButton.gameObject).onClick         -=  OnClick;
        UIEventListener.Get(myInfoButton.gameObject).onClick        -=  OnClick;
        UIEventListener.Get(helpButton.gameObject).onClick          -=  OnClick;
        UIEventListener.Get(noAdsButton.gameObject).onClick         -=  OnClick;
        UIEventListener.Get(signOutButton.gameObject).onClick       -=  OnClick;
    }

    //******************************************************************
    public void Init()
    {
        uiWidget    = GetComponent<UIWidget>();
        uiWidget.alpha  = 0f;
       
        //버튼등록
        UIEventListener.Get(backButton.gameObject).onClick          +=  OnClick;
        // All eleven buttons share this one handler, and OnClick tells them apart only by
        // GameObject name, so renaming a button object in the scene leaves it doing nothing.
        UIEventListener.Get(creditButton.gameObject).onClick        +=  OnClick;
        UIEventListener.Get(bgmButton.gameObject).onClick           +=  OnClick;
        UIEventListener.Get(soundButton.gameObject).onClick         +=  OnClick;
        UIEventListener.Get(vibButton.gameObject).onClick           +=  OnClick;
        UIEventListener.Get(restoreButton.gameObject).onClick       +=  OnClick;
        UIEventListener.Get(resetButton.gameObject).onClick         +=  OnClick;
        UIEventListener.Get(myInfoButton.gameObject).onClick        +=  OnClick;
        UIEventListener.Get(helpButton.gameObject).onClick          +=  OnClick;
        UIEventListener.Get(noAdsButton.gameObject).onClick         +=  OnClick;
        UIEventListener.Get(signOutButton.gameObject).onClick       +=  OnClick;
    }
    
    //******************************************************************
    public void Reset()
    {
        // Reset always opens on the top menu, with my-info and credit closed, whatever view was
        // last shown.
        menu.SetActive(true);
        myInfo.SetActive(false);
        credit.SetActive(false);

        //사운드값
        SaveData saveData   = Singleton<WindIsComing>.Instance.Data.Save;
        // Each "off" overlay is shown when its flag is false; for example, bgm false makes bgmOff
        // visible. The same rule is reapplied after each toggle in GoBgm, GoSound and GoVib.
        bgmOff.SetActive(saveData.bgm == false);
        soundOff.SetActive(saveData.sound == false);
        vibOff.SetActive(saveData.vib == false);
        
        //광고제거
        noAds.SetActive(saveData.ads);

        // These three are set unconditionally here, so the restore entry stays hidden and reset
        // and sign-out stay visible regardless of saved state.
        restore.SetActive(false);
        reset.SetActive(true);
        signOut.SetActive(true);

        // This label and myDataInfoLabel form two columns, where line N of one pairs with line N
        // of the other. The blank line after the user id appears in both, so adding or removing a
        // statistic means changing both strings at the same position.
        myDataNameLabel.text =  Localization.Get("version", true) + "\n" +
                                Localization.Get("user name", true) + "\n" +
                                Localization.Get("user id", true) + "\n" + "\n" + 
                                Localization.Get("total get glider", true) + "\n" +
                                Localization.Get("total get dia", true) + "\n" +
                                Localization.Get("total get dia piece", true) + "\n" +
                                Localization.Get("total spend dia", true) + "\n" +
                                Localization.Get("total distance", true) + "\n" +
                                Localization.Get("best distance", true) + "\n" +
                                Localization.Get("total takeoff", true) + "\n" +
                                Localization.Get("total continue", true) + "\n" +
                                Localization.Get("total fantastic combo", true);

        // The version text is fixed in code, and the number 4 is concatenated to give "(4)". The
        // glider line shows the element count of buy_glider rather than a stored total.
        myDataInfoLabel.text =  "1.0.1" + "(" + 4 + ")" + "\n" +
                                Singleton<WindIsComing>.Instance.Data.User.UserName + "\n" +
                                Singleton<WindIsComing>.Instance.Data.User.UserID + "\n" + "\n" + 
                                saveData.buy_glider.Count + "\n" +
                                saveData.total_dia + "\n" +
                                saveData.total_dia_piece + "\n" +
                                saveData.spend_dia + "\n" +
                                saveData.total_distance + "\n" +
                                saveData.best_distance + "\n" +
                                saveData.total_takeoff + "\n" +
                                saveData.total_continue + "\n" +
                                saveData.total_fantastic_combo;

        // Alpha is zeroed again just before the fade, so FadeIn starts from invisible even if
        // Reset is called while the panel is already showing.
        uiWidget.alpha      = 0f;
        // The fade runs as a coroutine, so Reset returns immediately after the labels are filled.
        StartCoroutine(CoReset());    
    }
    
    //******************************************************************
    private IEnumerator CoReset()
    {
        // Unlike the shop panel, no extra object is passed as the third argument here; only this
        // widget is faded.
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget, null));                   
    }    

    //******************************************************************
    public void OnClick(GameObject sender)
    {
        // Names are compared exactly and case-sensitively; a sender whose name matches none of
        // these branches is ignored.
        if      (sender.name == "BackButton")
        {
            GoBack();
        }
        else if (sender.name == "CreditButton")
        {
            GoCredit();
        }
        else if (sender.name == "BgmButton")
        {
            GoBgm();
        }
        else if (sender.name == "SoundButton")
        {
            GoSound();
        }
        else if (sender.name == "VibButton")
        {
            GoVib();
        }
        else if (sender.name == "RestoreButton")
        {
            GoRestore();
        }
        else if (sender.name == "ResetButton")
        {
            GoReset();
        }
        else if (sender.name == "MyInfoButton")
        {
            GoMyInfo();
        }
        else if (sender.name == "HelpButton")
        {
            GoHelp();
        }
        //광고 제거
        else if (sender.name == "NoAdsButton")
        {
            // The click only starts the purchase and changes nothing on the panel; GoNoAds is the
            // public method that hides the no-ads entry when it receives a success value.
            Singleton<WindIsComing>.Instance.InApp.BuyProductID("alrador.windiscoming_00");
        }
        else if (sender.name == "SignOutButton")
        {
            GoSignOut();
        }
    }     
    
    //******************************************************************
    private void GoBack()
    {
        // From the top menu, Back saves and leaves; from my-info, it only swaps sub-panels back.
        // The menu's active state is what distinguishes the two cases.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);

        //설정에서 뒤로가기
        if (menu.activeInHierarchy == true)
        {
            //설정저장
            Singleton<WindIsComing>.Instance.Data.DataSave();
            // DataSave has already run before the fade starts, so the toggled settings are saved
            // even if the panel is disabled mid-fade and this coroutine is stopped.
            StartCoroutine(CoBack());
        }
        //설정>내정보에서 뒤로가기
        else
        {
            // This path neither saves nor fades; it only restores the menu view.
            myInfo.SetActive(false);
            menu.SetActive(true);
        }
    }     

    //******************************************************************
    private IEnumerator CoBack()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, uiWidget, null));

        // Runs only after the fade-out completes; if OnDisable stops the coroutine first, the
        // start UI is never requested.
        Singleton<WindIsComing>.Instance.Scene.Title.GoStartUI(false);
    }      

    //******************
    //설정
    //******************
    //크레딧
    private void GoCredit()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        // Pressing the same button opens and closes the credit overlay; OnDisable and Reset also
        // close it.
        credit.SetActive(!credit.activeInHierarchy);
    }

    //배경음악
    private void GoBgm()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);
        // Flips the flag in the shared save data in place; it is persisted only when GoBack
        // reaches DataSave from the top menu.
        Singleton<WindIsComing>.Instance.Data.Save.bgm = !Singleton<WindIsComing>.Instance.Data.Save.bgm;

        if (Singleton<WindIsComing>.Instance.Data.Save.bgm == true)
        {
            // Music is started or stopped at once to match the new flag, before the overlay is
            // updated.
            Singleton<WindIsComing>.Instance.Scene.Sound.PlayBgm();
        }
        else
        {
            Singleton<WindIsComing>.Instance.Scene.Sound.StopBgm();
        }
        
        bgmOff.SetActive(Singleton<WindIsComing>.Instance.Data.Save.bgm == false);
    }
    

    //사운드
    private void GoSound()
    {
        // Here the flag is flipped before PlayDia is called, whereas GoBgm and GoVib call PlayDia
        // first and flip afterwards.
        Singleton<WindIsComing>.Instance.Data.Save.sound = !Singleton<WindIsComing>.Instance.Data.Save.sound;
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(2);

        soundOff.SetActive(Singleton<WindIsComing>.Instance.Data.Save.sound == false);
    }

    //진동
    private void GoVib()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(3);
        Singleton<WindIsComing>.Instance.Data.Save.vib = !Singleton<WindIsComing>.Instance.Data.Save.vib;
        
        vibOff.SetActive(Singleton<WindIsComing>.Instance.Data.Save.vib == false);
    }

    //구입복원
    private void GoRestore()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(4);
        // Only starts a restore request; the panel does not react to its outcome here.
        Singleton<WindIsComing>.Instance.InApp.RestorePurchase();
    } 

    //데이터 초기화
    private void GoReset()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(4);
        // Data reset is handed to a title popup, and nothing is cleared by this panel itself.
        Singleton<WindIsComing>.Instance.Scene.Title.GoDataResetPopup();
    } 

    //내정보
    private void GoMyInfo()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(5);
        menu.SetActive(false);
        myInfo.SetActive(true);
    }

    //도움말
    private void GoHelp()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(6);
        // The panel is switched off directly rather than faded out, so OnDisable zeroes alpha and
        // closes credit. No DataSave runs on this path.
        gameObject.SetActive(false);
        Singleton<WindIsComing>.Instance.Scene.Title.helpUI.gameObject.SetActive(true);
    }

    //구입성공
    public void GoNoAds(bool success)
    {
        // A false result does nothing, so the no-ads entry stays visible.
        if (success == true)
        {
            noAds.SetActive(false);
        }
    }

    //로그아웃
    public void GoSignOut()
    {
        // Sign-out is passed to the social service; the panel's views and labels are left as they
        // are.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(7);

        //로그아웃
        Singleton<WindIsComing>.Instance.Social.SignOut();
    }
}
