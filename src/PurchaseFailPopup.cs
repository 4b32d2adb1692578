/*
 * Shows the localized "purchase fail text" in a two-button native dialog opened one frame after
 * Reset. Accept runs GoRetry, which plays sound index 0 and, on the next frame, asks the in-app
 * purchase service to buy a fixed product id. Cancel, the NoButton and the Escape key run GoBack.
 * GoBack returns to the settings UI, or to the no-ads shop with false, depending on the title
 * state, and does nothing outside the title state.
 */
using UnityEngine;
using System.Collections;

public class PurchaseFailPopup : MonoBehaviour 
{
    private UIWidget uiWidget;
    public UIButton yesButton;
    public UIButton noButton;

    private void Awake()
    {
        Init();
    }

    private void Start()
    {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        StopAllCoroutines();

        uiWidget.alpha = 0;
    }

    private void OnDestroy()
    {
    }

	void Update ()
	{
        if(Input.GetKeyDown(KeyCode.Escape) && Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable())
        {
            GoBack();
        }
	}

    void Init()
    {
        uiWidget = GetComponent<UIWidget>();
        uiWidget.alpha = 0;
    }

    public void Reset()
    {
        StartCoroutine(CoReset());
    }

    IEnumerator CoReset()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Popup.PopupAcceptCancel(string.Empty, Localization.Get("purchase fail text"), GoRetry, GoBack);
    }

    public void OnClick(GameObject sender)
    {
        if(sender.name == "YesButton")
        {
            GoRetry();
        }
        else if(sender.name == "NoButton")
        {
            GoBack();
        }
    }

    private void GoRetry()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);

        StartCoroutine(CoRetry());
    }

    IEnumerator CoRetry()
    {
        yield return null;

        // The product id is fixed here, so a retry requests the same product however the popup was
        // opened.
        Singleton<WindIsComing>.Instance.InApp.BuyProductID("alrador.windiscoming_00");
    }

    private void GoBack()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);

        StartCoroutine(CoBack());
    } 

    IEnumerator CoBack()
    {
        yield return null;

        // When the state is not TITLE, or the title state is neither SETTING nor SHOP, the
        // coroutine ends without changing screens.
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
        {
            if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SETTING)
            {
                Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
            }
            else if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
            {
                Singleton<WindIsComing>.Instance.Scene.Title.GoNoAdsShop(false);
            }
        }     
    }
}
