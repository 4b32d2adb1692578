/*
 * Shows the localized "purchase success text" in the native one-button dialog, opened one frame
 * after Reset with GoBack as its accept action. The OkButton and the Escape key also reach GoBack.
 * It plays a sound, and on the next frame goes to the settings UI if the title state is SETTING,
 * or to the no-ads shop with true if it is SHOP.
 */
using UnityEngine;
using System.Collections;

public class PurchaseSuccessPopup : MonoBehaviour 
{
    private UIWidget uiWidget;
    public UIButton okButton;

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
        // Disabling stops any pending dialog or screen change and hides the widget again.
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

        Singleton<WindIsComing>.Instance.Popup.PopupAccept(string.Empty, Localization.Get("purchase success text"), GoBack);
    }

    public void OnClick(GameObject sender)
    {
        if(sender.name == "OkButton")
        {
            GoBack();
        }
    }

    private void GoBack()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);

        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        yield return null;

        // Outside the title state, or in any title state other than SETTING and SHOP, no screen
        // change happens.
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
        {
            if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SETTING)
            {
                Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
            }
            else if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
            {
                Singleton<WindIsComing>.Instance.Scene.Title.GoNoAdsShop(true);
            }
        } 
    }
}
