/*
 * Drives an exit-confirmation prompt whose widget starts fully transparent. Escape goes back to
 * the title start screen when the scene's loading state allows input. Reset opens an accept/cancel
 * popup: accept quits the application and cancel goes back. Each action plays a sound, then waits
 * one frame in a coroutine before acting.
 */
using System.Collections;
using UnityEngine;

public class GameExitPopup : MonoBehaviour
{
    UIWidget uiWidget;
    public UIButton yesButton;
    public UIButton noButton;
	
	void Awake()
    {
        Init();
	}
	
	void Start()
	{
		
	}

    void OnEnable()
    {
       
    }

    void OnDisable()
    {
        // Cancels any pending back, exit or popup coroutine so it cannot fire after the prompt is
        // hidden.
        StopAllCoroutines();
        uiWidget.alpha = 0;
    }

    void OnDestroy()
    {

    }

	void Update()
	{
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable())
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

        Singleton<WindIsComing>.Instance.Popup.PopupAcceptCancel(
            string.Empty,
            Localization.Get("game exit text", true),
            GoExit,
            GoBack);
    }

    void OnClick(GameObject sender)
    {
        // The button is chosen by the clicked object's name, so a sender with any other name does
        // nothing.
        if (sender.name == "YesButton")
        {
            GoExit();
        }
        else if (sender.name == "NoButton")
        {
            GoBack();
        }
    }

    void GoBack()
    {       
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);

        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Scene.Title.GoStartUI(false);
    }

    void GoExit()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);

        StartCoroutine(CoExit());
    }

    IEnumerator CoExit()
    {
        yield return null;

        Application.Quit();
    }
}
