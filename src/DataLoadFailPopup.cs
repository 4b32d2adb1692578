/*
 * Offers retry or quit after a failed data load, through a two-button native dialog opened one
 * frame after Reset. Accept maps to GoRetry, which reactivates the title's login UI and calls its
 * DataLoad. Cancel, the NoButton and the Escape key map to GoBack, which plays a sound and quits
 * the application a frame later. This class only ever sets its own widget's alpha to zero.
 */
using UnityEngine;
using System.Collections;

public class DataLoadFailPopup : MonoBehaviour 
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
		Debug.LogError ("DataLoadFailPopup Reset");
        uiWidget.alpha = 0;
        StartCoroutine(CoReset());
    }

    IEnumerator CoReset()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Popup.PopupAcceptCancel(string.Empty, Localization.Get("login fail text"), GoRetry, GoBack);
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
        // Retry plays sound index 0, while every back path plays DIA_1.
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);

        StartCoroutine(CoRetry());
    }

    IEnumerator CoRetry()
    {
        yield return null;

		// The login UI is activated before DataLoad is called on it, so the load starts on an
		// enabled object.
		Singleton<WindIsComing>.Instance.Scene.Title.loginUI.gameObject.SetActive (true);
		Singleton<WindIsComing>.Instance.Scene.Title.loginUI.DataLoad ();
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
