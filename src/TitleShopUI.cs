/*
 * Runs the title screen's glider shop. Init briefly activates the slot container so the grid can
 * build its slots, hides it again and registers the two buttons. Reset fades the widget and slot
 * container in, then resets the grid. Each purchase or reward entry point starts a coroutine that
 * shows the loading layer, refreshes and unlocks the slot picked by the shared shopSelectIdx, and
 * then resets the loading layer. CoBack fades out, applies the saved glider to the scene and
 * returns to the start UI.
 */
using System.Collections;
using UnityEngine;

public class TitleShopUI : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init, yet OnDisable writes its alpha, so Init has to run before the shop is
    /// first disabled.
    /// </summary>
    private UIWidget                        uiWidget;                           
    public  GameObject                      ads;
    public  GameObject                      gliderSlots;
    public  UIButton                        backButton;
    public  UIButton                        adsButton;
    public  GliderGrid                      gliderGrid;
    public  UILabel                         gliderSpeed;
    public  UILabel                         gliderWeight;
    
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
        // Escape acts as Back only while the loading layer reports input enabled.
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
        // Stops any fade or slot coroutine still running and hides the widget, so the next Reset
        // fades in from zero.
        StopAllCoroutines();
        uiWidget.alpha  = 0.0f;
    }      

    //******************************************************************
    private void OnDestroy()
    {
        // Removes exactly the two handlers added in Init.
        UIEventListener.Get(backButton.gameObject).onClick          -=  OnClick;
        UIEventListener.Get(adsButton.gameObject).onClick           -=  OnClick;
    }

    //******************************************************************
    public void Init()
    {
        //글라이더가 아직 없을경우 만들어진다
        gliderSlots.SetActive(true);
        // The grid's Init runs while the container is active, and the container is then hidden
        // straight away; it only reappears through the fades that receive gliderSlots.
        gliderGrid.Init();
        gliderSlots.SetActive(false);
        // The ads button starts out shown; CoAds hides it after a reward is delivered.
        ads.SetActive(true);

        // The widget begins invisible, and CoReset fades it in.
        uiWidget    = GetComponent<UIWidget>();
        uiWidget.alpha  = 0f;
       
        //버튼등록
        UIEventListener.Get(backButton.gameObject).onClick          +=  OnClick;
        UIEventListener.Get(adsButton.gameObject).onClick           +=  OnClick;
    }
    
    //******************************************************************
    public void Reset()
    {
        Debug.LogError("Reset");

        // The slots are hidden before the fade, and the same object is passed to FadeIn in
        // CoReset.
        gliderSlots.SetActive(false);

        StartCoroutine(CoReset());    
    }
    
    //******************************************************************
    private IEnumerator CoReset()
    {
        Debug.LogError("CoReset");

        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget, gliderSlots));
        // The grid is reset only after the fade-in has finished.
        gliderGrid.Reset();
    }    
    
    //******************************************************************
    public void ResetInfo(int idx, bool buy)
    {
        if (buy == true)
        {
            // Writes through the shop reference held by the title scene rather than this object's
            // own fields. The "##.#" format gives at most one decimal and no leading zero: 12.34
            // becomes "12.3", 0.5 becomes ".5", and a sum of 0 prints nothing before the unit.
            Singleton<WindIsComing>.Instance.Scene.Title.shopUI.gliderSpeed.text   = string.Format("{0} {1:##.#}m/s", Localization.Get("speed", true),   GameConsts.DefaultSpeed + Singleton<WindIsComing>.Instance.Data.GetInfo(idx).speed);
            Singleton<WindIsComing>.Instance.Scene.Title.shopUI.gliderWeight.text  = string.Format("{0} {1:##.#}g", Localization.Get("weight", true),  GameConsts.DefaultGravity + Singleton<WindIsComing>.Instance.Data.GetInfo(idx).weight);
        }
        else
        {
            // For a glider that is not owned, "???" is shown in place of the numbers.
            Singleton<WindIsComing>.Instance.Scene.Title.shopUI.gliderSpeed.text   = string.Format("{0} ???m/s", Localization.Get("speed", true));
            Singleton<WindIsComing>.Instance.Scene.Title.shopUI.gliderWeight.text  = string.Format("{0} ???g", Localization.Get("weight", true));
        }
    }    
    
    //******************************************************************
    private void OnClick(GameObject sender)
    {
        if      (sender.name == "BackButton")
        {
            GoBack();
        }
        else if (sender.name == "AdsButton")
        {
            // This only requests a diamond-type reward video; this object does not grant anything
            // at this point.
            Singleton<WindIsComing>.Instance.Ads.ShowRewardBasedVideoAd(GameConsts.REWARDVIDEO_TYPE.DIAMOND);
        }
    }      
    
    //******************************************************************
    public void GoBack()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        // The slots are hidden immediately, and the widget is then faded out in CoBack.
        gliderSlots.SetActive(false);
        StartCoroutine(CoBack());
    } 
    
    //******************************************************************
    public void GoStarBuy()
    {
        // The fixed index 25 is written into the shared shopSelectIdx, so a later GoDiaBuy or
        // GoGliderAds would also act on this slot. The glider is bought and saved before any
        // animation runs.
        Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx   = 25;
        Singleton<WindIsComing>.Instance.Data.BuyGlider(Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx);
        Singleton<WindIsComing>.Instance.Data.DataSave();

        // The same number indexes gliderSlots, so the grid must hold more than 25 slots.
        StartCoroutine(CoStarBuy(gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx]));
    } 
    
    //******************************************************************
    private IEnumerator CoStarBuy(GliderSlot slot)
    {
        // The loading layer is shown for the whole sequence and cleared by Reset once the unlock
        // finishes; the price refresh always completes before the unlock starts.
        Singleton<WindIsComing>.Instance.Scene.Loading.HiddenShow();

        yield return StartCoroutine(slot.CoRefreshPrice());
        yield return StartCoroutine(slot.CoOpenLock());
        
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
    }     
    
    //******************************************************************
    public void GoShareBuy()
    {
        // Same sequence as GoStarBuy, using the fixed index 26.
        Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx   = 26;
        Singleton<WindIsComing>.Instance.Data.BuyGlider(Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx);
        Singleton<WindIsComing>.Instance.Data.DataSave();

        StartCoroutine(CoShareBuy(gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx]));
    }   
    
    //******************************************************************
    private IEnumerator CoShareBuy(GliderSlot slot)
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.HiddenShow();

        yield return StartCoroutine(slot.CoRefreshPrice());
        yield return StartCoroutine(slot.CoOpenLock());
        
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
    }    
    
    //******************************************************************
    private IEnumerator CoBack()
    {
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, uiWidget, gliderSlots));

        // The scene glider is set from the saved glider_idx, not from shopSelectIdx.
        Singleton<WindIsComing>.Instance.Scene.Glider.SetGlider(Singleton<WindIsComing>.Instance.Data.Save.glider_idx);
        Singleton<WindIsComing>.Instance.Scene.Title.GoStartUI(false);
    }    
    
    //******************************************************************
    public void GoDiaBuy()
    {
        // Unlike GoStarBuy and GoShareBuy, this method neither buys nor saves; it only animates
        // whichever slot shopSelectIdx currently names.
        StartCoroutine(CoDiaBuy(gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx]));
    } 
    
    //******************************************************************
    private IEnumerator CoDiaBuy(GliderSlot slot)
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.HiddenShow();

        yield return StartCoroutine(slot.CoRefreshPrice());
        yield return StartCoroutine(slot.CoOpenLock());
        
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
    }       

    //******************************************************************
    public void GoGliderAds(bool open)
    {
        StartCoroutine(CoGliderAds(gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx], open));
    }    
    
    //******************************************************************
    private IEnumerator CoGliderAds(GliderSlot slot, bool open)
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.HiddenShow();

        // The open flag is passed to the price refresh, and the unlock runs only when open is
        // true.
        yield return StartCoroutine(slot.CoRefreshPrice(open));

        if (open == true)
        {
            yield return StartCoroutine(slot.CoOpenLock());
        }
        
        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
    }    
    
    //******************************************************************
    public void GoAds(int dia)
    {
        StartCoroutine(CoAds(dia));
    }    
    
    //******************************************************************
    private IEnumerator CoAds(int dia)
    {
        // The ads button is hidden first. The shop then fades out, plays the gift effect for the
        // given diamond amount, and fades back in.
        ads.SetActive(false);

        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, uiWidget, gliderSlots));    
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Effect.CoCreateGetGiftEffect(dia));
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget, gliderSlots));
    }       
    
    //******************************************************************
    public void GoNoAds(bool success)
    {
        // Index 27 is selected whether or not the purchase succeeded.
        Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx   = 27;
        StartCoroutine(CoNoAds(gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx], success));
    }    
    
    //******************************************************************
    private IEnumerator CoNoAds(GliderSlot slot, bool success)
    {
        Singleton<WindIsComing>.Instance.Scene.Loading.HiddenShow();
        // The shop fades back in before success is checked, so it reappears even on failure, but
        // only a success refreshes and unlocks the slot.
        yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget, gliderSlots));

        if (success == true)
        {
            yield return StartCoroutine(slot.CoRefreshPrice());
            yield return StartCoroutine(slot.CoOpenLock());
        }

        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();
    }     
}
