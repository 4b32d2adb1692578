/*
 * Offers retry or quit after a failed login, through a two-button native dialog opened one frame
 * after Reset. Accept runs GoRetry, which plays a sound and calls the title's GoLoginUI on the
 * next frame. Cancel, the NoButton and the Escape key run GoBack, which plays a sound and then
 * quits the application. The popup's own widget stays hidden at alpha zero.
 */
using UnityEngine;
using System.Collections;

public class LoginFailPopup : MonoBehaviour 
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

        Singleton<WindIsComing>.Instance.Popup.PopupAcceptCancel(string.Empty, Localization.Get("login fail text"), GoRetry, GoBack);
    }

    private void OnClick(GameObject sender)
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
		// The log runs as soon as the coroutine starts, one frame before GoLoginUI is called.
		Debug.LogError ("CoRetry");
        yield return null;

        Singleton<WindIsComing>.Instance.Scene.Title.GoLoginUI();
    }

    private void GoBack()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);

        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        yield return null;

        Application.Quit();
    }
}
