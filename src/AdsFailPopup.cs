/*
 * Shows the localized "ads fail text" in the shared native one-button dialog rather than on its
 * own widget, which Awake hides by zeroing its alpha. Reset waits one frame, then opens the dialog
 * with GoBack as its accept action; the OkButton click and the Escape key also reach GoBack.
 * GoBack plays a sound and, a frame later, sends the title screen back to the no-ads setting or
 * shop view, depending on the current title state.
 */
using UnityEngine;
using System.Collections;

public class AdsFailPopup : MonoBehaviour 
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
        // Stopping coroutines here means a queued CoReset or CoBack cannot open the dialog or
        // change screens after the popup is disabled.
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

        Singleton<WindIsComing>.Instance.Popup.PopupAccept(string.Empty, Localization.Get("ads fail text"), GoBack);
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
                Singleton<WindIsComing>.Instance.Scene.Title.GoNoAdsSetting(false);
            }
            else if (Singleton<WindIsComing>.Instance.titleState == GameConsts.TITLE_STATE.SHOP)
            {
                Singleton<WindIsComing>.Instance.Scene.Title.GoNoAdsShop(false);
            }
        } 
    }
}
