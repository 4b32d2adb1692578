/*
 * Shows the localized "purchase already text" in the native one-button dialog, opened one frame
 * after Reset with GoBack as its accept action. GoBack is also reached through the OkButton and
 * the Escape key. It plays a sound, and on the next frame opens the settings UI if the title state
 * is SETTING, or the no-ads shop with true if it is SHOP. In any other state, nothing changes
 * screen.
 */
using UnityEngine;
using System.Collections;

public class PurchaseAlreadyPopup : MonoBehaviour 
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
		Debug.LogError ("PurchaseAlreadyPopup Reset");
        StartCoroutine(CoReset());
    }

    IEnumerator CoReset()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Popup.PopupAccept(string.Empty, Localization.Get("purchase already text"), GoBack);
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

        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE)
        {
            if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SETTING)
            {
                Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
            }
            else if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
            {
                // This passes true, where the fail popups pass false; GoNoAdsShop decides what the
                // flag means.
                Singleton<WindIsComing>.Instance.Scene.Title.GoNoAdsShop(true);
            }
        } 
    }
}
