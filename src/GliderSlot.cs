/*
 * Drives one glider card in the shop grid, showing the model, its name, a lock, and at most one
 * action button. That button depends on purchase state, price type and which glider is equipped.
 * Awake wires all eight buttons to OnClick(GameObject), and OnDestroy unhooks them. The first
 * click on a card hands selection to the grid; once the shop's selected index equals this card's
 * idx, a click is routed by the button object's name to buying, equipping or the outside actions.
 * Set must run before Refresh or RefreshPrice, since both read the info it stores, and ad-unlocked
 * gliders keep their progress in per-glider save fields.
 */
using System.Collections;
using UnityEngine;
public class GliderSlot : MonoBehaviour
{
    public UIDragScrollView uiDragscrollView;
    UICenterOnClick uiCenterOnClick;

    public Transform gliderPivot;
    public TweenScale gliderTween;
    public Transform buttonPivot;
    public TweenRotation buttonTween;

    /// <summary>
    /// Stored by Set; Refresh, RefreshPrice and GoDiaBuy read its price and price type.
    /// </summary>
    GliderInfo info;

    /// <summary>
    /// Glider index copied from info; it is compared with the shop's selected index and picks the
    /// per-glider save field.
    /// </summary>
    public int idx = 0;
    /// <summary>
    /// Owned flag; Refresh may turn it from false to true, but nothing here turns it back.
    /// </summary>
    public bool buy = false;

    public GameObject locked;
    public GameObject plays;

    public UILabel gliderName;

    public UILabel adsPrice;
    public UILabel diaPrice;

    public GameObject ads;
    public GameObject dia;

    public GameObject play;
    public GameObject unSelect;

    public GameObject star;
    public GameObject share;
    public GameObject noAds;

    public UIButton slotButton;
    public UIButton adsButton;
    public UIButton diaButton;
    public UIButton playButton;
    public UIButton unSelectButton;
    public UIButton starButton;
    public UIButton shareButton;
    public UIButton noAdsButton;

    /// <summary>
    /// Ads watched so far for this glider, read from save; the price label shows info.price minus
    /// this.
    /// </summary>
    public int ads_price = 0;

    void Awake()
    {
        // Buttons are hooked in Awake, so clicks work before Start; every += in Init is matched by
        // a -= in OnDestroy.
        Init();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnDestroy()
    {
        UIEventListener.Get(slotButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(adsButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(diaButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(playButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(unSelectButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(starButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(shareButton.gameObject).onClick -= OnClick;
        UIEventListener.Get(noAdsButton.gameObject).onClick -= OnClick;
    }


    void Init()
    {
        ads_price = 0;

        plays.SetActive(true);

        UIEventListener.Get(slotButton.gameObject).onClick += OnClick;
        UIEventListener.Get(adsButton.gameObject).onClick += OnClick;
        UIEventListener.Get(diaButton.gameObject).onClick += OnClick;
        UIEventListener.Get(playButton.gameObject).onClick += OnClick;
        UIEventListener.Get(unSelectButton.gameObject).onClick += OnClick;
        UIEventListener.Get(starButton.gameObject).onClick += OnClick;
        UIEventListener.Get(shareButton.gameObject).onClick += OnClick;
        UIEventListener.Get(noAdsButton.gameObject).onClick += OnClick;
    }

    public void Set(GliderInfo _info, bool _buy)
    {

        // Hides every action button first, so only the one chosen below stays on.
        ads.SetActive(false);
        dia.SetActive(false);

        play.SetActive(false);
        unSelect.SetActive(false);

        star.SetActive(false);
        share.SetActive(false);
        noAds.SetActive(false);

        info = _info;
        buy = _buy;

        idx = info.idx;

        // Vertical model offset by glider: 16 to 24 and 33 sit at -65, while 30, 32 and 34 sit at
        // -55. Every other index, for example 31, gets -45.
        switch (idx)
        {
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
            case 24:
            case 33:
                gliderPivot.localPosition = new Vector3(gliderPivot.localPosition.x, -65f, gliderPivot.localPosition.z);
                break;
            case 30:
            case 32:
            case 34:
                gliderPivot.localPosition = new Vector3(gliderPivot.localPosition.x, -55f, gliderPivot.localPosition.z);
                break;
            default:
                gliderPivot.localPosition = new Vector3(gliderPivot.localPosition.x, -45f, gliderPivot.localPosition.z);
                break;
        }
        gliderName.text = Localization.Get(info.name, true);
        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;

        if (buy)
        {
            SetLock(false); // buff 상품 잠금 이미지 제거
            // Owned: Play marks the equipped glider, and UnSelect offers to equip any other.
            if (info.idx == save.glider_idx)
            {
                play.SetActive(true);
            }
            else
            {
                unSelect.SetActive(true);
            }
        }
        else
        {
            SetLock(true);
            // DEFAULT shows only the lock, with no price button.
            if (info.price_type == GameConsts.PRICE_TYPE.DEFAULT)
            {
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.DIAMON)
            {
                dia.SetActive(true);
                diaPrice.text = info.price.ToString();
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.ADS)
            {
                ads.SetActive(true);

                // Only these twelve gliders have saved ad progress; for any other idx, ads_price
                // keeps its earlier value, which is 0 after Init.
                if (idx == 8)
                {
                    ads_price = save.ad_glider8;
                }
                else if (idx == 9)
                {
                    ads_price = save.ad_glider9;
                }
                else if (idx == 10)
                {
                    ads_price = save.ad_glider10;
                }
                else if (idx == 13)
                {
                    ads_price = save.ad_glider13;
                }
                else if (idx == 15)
                {
                    ads_price = save.ad_glider15;
                }
                else if (idx == 16)
                {
                    ads_price = save.ad_glider16;
                }
                else if (idx == 19)
                {
                    ads_price = save.ad_glider19;
                }
                else if (idx == 21)
                {
                    ads_price = save.ad_glider21;
                }
                else if (idx == 28)
                {
                    ads_price = save.ad_glider28;
                }
                else if (idx == 29)
                {
                    ads_price = save.ad_glider29;
                }
                else if (idx == 30)
                {
                    ads_price = save.ad_glider30;
                }
                else if (idx == 34)
                {
                    ads_price = save.ad_glider34;
                }
                // Remaining ads to watch: a price of 10 with 3 saved shows 7.
                adsPrice.text = (info.price - ads_price).ToString();
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.NO_ADS)
            {
                noAds.SetActive(true);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.STAR)
            {
                star.SetActive(true);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.SHARE)
            {
                share.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Same layout as Set but keeps the stored info. It first looks up idx in save.buy_glider, so a
    /// glider bought since Set shows as owned.
    /// </summary>
    public void Refresh()
    {
        ads.SetActive(false);
        dia.SetActive(false);

        play.SetActive(false);
        unSelect.SetActive(false);

        star.SetActive(false);
        share.SetActive(false);
        noAds.SetActive(false);

        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;

        if (!buy)
        {
            // Linear scan that stops at the first match, so duplicates in the list change nothing.
            for (int i = 0; i < save.buy_glider.Count; ++i)
            {
                if (save.buy_glider[i] == idx)
                {
                    buy = true;
                    break;
                }
            }
        }

        if (buy)
        {
            SetLock(false); // buff 상품 잠금 이미지 제거
            if (info.idx == save.glider_idx)
            {
                play.SetActive(true);
            }
            else
            {
                unSelect.SetActive(true);
            }
        }
        else
        {
            SetLock(true);
            if (info.price_type == GameConsts.PRICE_TYPE.DEFAULT)
            {
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.DIAMON)
            {
                dia.SetActive(true);
                diaPrice.text = info.price.ToString();
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.ADS)
            {
                ads.SetActive(true);

                if (idx == 8)
                {
                    ads_price = save.ad_glider8;
                }
                else if (idx == 9)
                {
                    ads_price = save.ad_glider9;
                }
                else if (idx == 10)
                {
                    ads_price = save.ad_glider10;
                }
                else if (idx == 13)
                {
                    ads_price = save.ad_glider13;
                }
                else if (idx == 15)
                {
                    ads_price = save.ad_glider15;
                }
                else if (idx == 16)
                {
                    ads_price = save.ad_glider16;
                }
                else if (idx == 19)
                {
                    ads_price = save.ad_glider19;
                }
                else if (idx == 21)
                {
                    ads_price = save.ad_glider21;
                }
                else if (idx == 28)
                {
                    ads_price = save.ad_glider28;
                }
                else if (idx == 29)
                {
                    ads_price = save.ad_glider29;
                }
                else if (idx == 30)
                {
                    ads_price = save.ad_glider30;
                }
                else if (idx == 34)
                {
                    ads_price = save.ad_glider34;
                }
                adsPrice.text = (info.price - ads_price).ToString();
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.NO_ADS)
            {
                noAds.SetActive(true);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.STAR)
            {
                star.SetActive(true);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.SHARE)
            {
                share.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Unlike Set and Refresh, this hides nothing first, so buttons left on from an earlier call
    /// stay on unless the branch below turns them off.
    /// </summary>
    public void RefreshPrice(bool buy)
    {
        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;

        // The buy parameter hides the field of the same name, and this method leaves that field
        // unchanged.
        if (!buy)
        {
            if (info.price_type == GameConsts.PRICE_TYPE.DEFAULT)
            {
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.DIAMON)
            {
                dia.SetActive(true);
                diaPrice.text = info.price.ToString();
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.ADS)
            {
                ads.SetActive(true);

                if (idx == 8)
                {
                    ads_price = save.ad_glider8;
                }
                else if (idx == 9)
                {
                    ads_price = save.ad_glider9;
                }
                else if (idx == 10)
                {
                    ads_price = save.ad_glider10;
                }
                else if (idx == 13)
                {
                    ads_price = save.ad_glider13;
                }
                else if (idx == 15)
                {
                    ads_price = save.ad_glider15;
                }
                else if (idx == 16)
                {
                    ads_price = save.ad_glider16;
                }
                else if (idx == 19)
                {
                    ads_price = save.ad_glider19;
                }
                else if (idx == 21)
                {
                    ads_price = save.ad_glider21;
                }
                else if (idx == 28)
                {
                    ads_price = save.ad_glider28;
                }
                else if (idx == 29)
                {
                    ads_price = save.ad_glider29;
                }
                else if (idx == 30)
                {
                    ads_price = save.ad_glider30;
                }
                else if (idx == 34)
                {
                    ads_price = save.ad_glider34;
                }
                adsPrice.text = (info.price - ads_price).ToString();
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.NO_ADS)
            {
                noAds.SetActive(true);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.STAR)
            {
                star.SetActive(true);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.SHARE)
            {
                share.SetActive(true);
            }
        }
        else
        {
            // Owned: DIAMON and ADS keep their button but show 0, while the other types hide
            // theirs.
            if (info.price_type == GameConsts.PRICE_TYPE.DEFAULT)
            {
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.DIAMON)
            {
                dia.SetActive(true);
                diaPrice.text = "0";
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.ADS)
            {
                ads.SetActive(true);
                adsPrice.text = "0";
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.NO_ADS)
            {
                noAds.SetActive(false);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.STAR)
            {
                star.SetActive(false);
            }
            else if (info.price_type == GameConsts.PRICE_TYPE.SHARE)
            {
                share.SetActive(false);
            }
        }
    }

    public void SetLock(bool islock)
    {
        locked.SetActive(islock);
    }

    void OnClick()
    {
    }

    /// <summary>
    /// Every button routes here; a click on a card that is not yet selected only selects it,
    /// whatever button was hit.
    /// </summary>
    void OnClick(GameObject sender)
    {
        GliderGrid gliderGrid = Singleton<WindIsComing>.Instance.Scene.Title.shopUI.gliderGrid;
        
        if (Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx == idx)
        {
            // Dispatch goes by GameObject name, so each button's scene name must match one of
            // these strings; the slot button matches none and falls into the empty branch.
            if (sender.name == "AdsButton")
            {
                GoAds();
            }
            else if (sender.name == "DiaButton")
            {
                GoDiaBuy();
            }
            else if (sender.name == "PlayButton")
            {
                Singleton<WindIsComing>.Instance.Scene.Title.shopUI.GoBack();
            }
            else if (sender.name == "UnSelectButton")
            {
                GoPlay();
            }
            else if (sender.name == "StarButton")
            {
                GoStar();
            }
            else if (sender.name == "ShareButton")
            {
                GoShare();
            }
            else if (sender.name == "NoAdsButton")
            {
                GoNoAds();
            }
            else
            {
            }
        }
        else
        {
            gliderGrid.SelectGlider(idx);
        }
    }

    // 구입/획득한 상품 click
    void GoPlay()
    {
        // Equips this glider and swaps its Play and UnSelect buttons.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(2);

        GliderGrid gliderGrid = Singleton<WindIsComing>.Instance.Scene.Title.shopUI.gliderGrid;

        play.SetActive(true);
        unSelect.SetActive(false);
        // Must run before glider_idx is overwritten, because it finds the old equipped slot by
        // that index; this reads gliderSlots as indexed by glider idx.
        gliderGrid.gliderSlots[Singleton<WindIsComing>.Instance.Data.Save.glider_idx].UnSelect();

        Singleton<WindIsComing>.Instance.Data.Save.glider_idx = idx;
        Singleton<WindIsComing>.Instance.Data.DataSave();
    }

    void UnSelect()
    {
        // Called on the previously equipped slot by GoPlay.
        play.SetActive(false);
        unSelect.SetActive(true);
    }

    public IEnumerator CoRefreshPrice(bool buy = true)
    {
        // Spins the button through its tween for about 0.5 s, then shows the new price and sets
        // the button upright again.
        buttonTween.enabled = true;
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        float second = 0.5f;
        while (second > 0)
        {
            // Counts unscaled time, so the wait still ends when Time.timeScale is 0;
            // WaitForEndOfFrame yields once per frame.
            second -= Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);
        Singleton<WindIsComing>.Instance.Scene.Common.Reset();
        RefreshPrice(buy);
        buttonTween.enabled = false;
        buttonPivot.localRotation = Quaternion.identity;
    }

    public IEnumerator CoOpenLock()
    {
        // Unlock sequence: effect and sound, then 1.5 s, then the lock is dropped and the shop
        // info is refreshed as owned, then 0.5 s, then the glider is equipped and the card
        // redrawn.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(2);
        Singleton<WindIsComing>.Instance.Scene.Effect.OpenEffect(gliderPivot.position, 5f);
        float second = 1.5f;
        while (second > 0)
        {
            second -= Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(3);
        SetLock(false);
        Singleton<WindIsComing>.Instance.Scene.Title.shopUI.ResetInfo(idx, true);

        second = 0.5f;
        while (second > 0)
        {
            second -= Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(4);
        // GoPlay runs before Refresh, so glider_idx already equals idx and Refresh shows Play;
        // Refresh also sets buy when idx is in save.buy_glider.
        GoPlay();
        Refresh();
    }

    void GoAds()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(2);
        // Only the selected card may request a reward video.
        if (idx == Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx)
        {
            Singleton<WindIsComing>.Instance.Ads.ShowRewardBasedVideoAd(GameConsts.REWARDVIDEO_TYPE.GLIDER);
        }
    }

    public void GoAdsReward(int reward)
    {
        // Adds reward to this glider's saved ad count. Reaching the price clamps the count to the
        // price and buys the glider. Example: price 5, saved 3, reward 3 gives 6, which is stored
        // as 5 with complete set to true.
        bool complete = false;
        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;
        GliderDB gliderDB = Singleton<WindIsComing>.Instance.Data.DB;
        // gliderDB.list is read here as indexed by glider idx.
        if (idx == 8)
        {
            save.ad_glider8 += reward;
            if (save.ad_glider8 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider8 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 9)
        {
            save.ad_glider9 += reward;
            if (save.ad_glider9 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider9 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 10)
        {
            save.ad_glider10 += reward;
            if (save.ad_glider10 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider10 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 13)
        {
            save.ad_glider13 += reward;
            if (save.ad_glider13 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider13 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 15)
        {
            save.ad_glider15 += reward;
            if (save.ad_glider15 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider15 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 16)
        {
            save.ad_glider16 += reward;
            if (save.ad_glider16 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider16 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 19)
        {
            save.ad_glider19 += reward;
            if (save.ad_glider19 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider19 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 21)
        {
            save.ad_glider21 += reward;
            if (save.ad_glider21 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider21 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 28)
        {
            save.ad_glider28 += reward;
            if (save.ad_glider28 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider28 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 29)
        {
            save.ad_glider29 += reward;
            if (save.ad_glider29 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider29 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 30)
        {
            save.ad_glider30 += reward;
            if (save.ad_glider30 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider30 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else if (idx == 34)
        {
            save.ad_glider34 += reward;
            if (save.ad_glider34 >= gliderDB.list[idx].price)
            {
                complete = true;
                save.ad_glider34 = gliderDB.list[idx].price;
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
            }
        }
        else
        {
            // Any other idx logs an error but still saves and reports complete as false.
            Debug.LogError("Error");
        }
        // Saving runs on every path, so partial ad progress is kept even without a purchase.
        Singleton<WindIsComing>.Instance.Data.DataSave();
        Singleton<WindIsComing>.Instance.Scene.Title.shopUI.GoGliderAds(complete);
    }

    void GoDiaBuy()
    {
        SaveData save = Singleton<WindIsComing>.Instance.Data.Save;
        if (idx == Singleton<WindIsComing>.Instance.Data.Glider.shopSelectIdx)
        {
            // With too few diamonds nothing happens: no sound, no spending and no shop update.
            if (save.dia >= info.price)
            {
                Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(2);

                // Spends, marks the glider bought, then saves, so one save holds both changes.
                Singleton<WindIsComing>.Instance.Data.SpendDia(info.price);
                Singleton<WindIsComing>.Instance.Data.BuyGlider(idx);
                Singleton<WindIsComing>.Instance.Data.DataSave();
                Singleton<WindIsComing>.Instance.Scene.Title.shopUI.GoDiaBuy();
            }
        }
    }

    void GoNoAds()
    {
        // Starts an in-app purchase for this fixed product id.
        Singleton<WindIsComing>.Instance.InApp.BuyProductID("alrador.windiscoming_00");
    }

    void GoStar()
    {
        Singleton<WindIsComing>.Instance.GoStarApp(true);
    }

    void GoShare()
    {
        Singleton<WindIsComing>.Instance.GoShareApp(true);
    }


    public void GoBack()
    {
        // Stops the scale tween that GoSelect started.
        gliderTween.enabled = false;
        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        yield return new WaitForEndOfFrame();
    }

    public void GoSelect()
    {
        // Starts the scale tween, shows this glider in the scene, and fills the shop info using
        // the owned flag.
        gliderTween.enabled = true;
        Singleton<WindIsComing>.Instance.Scene.Glider.SetGlider(idx);
        Singleton<WindIsComing>.Instance.Scene.Title.shopUI.ResetInfo(idx, buy);
    }

    IEnumerator CoSelect()
    {
        yield return new WaitForEndOfFrame();
    }

    public void GoFinalSelect()
    {
        StartCoroutine(CoFinalSelect());
    }

    IEnumerator CoFinalSelect()
    {
        float time = 0.2f;
        while (time > 0f)
        {
            time -= Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
    }
}
