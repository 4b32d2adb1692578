/*
 * Asks the player to confirm a data reset, through a two-button native dialog opened one frame
 * after Reset. Accepting runs GoDataReset, which clears data through the game's data store and
 * then, a frame later, opens the settings UI. Declining, the NoButton and the Escape key run
 * GoBack, which reaches the same settings UI without touching the data. Both paths play a sound
 * first.
 */
using UnityEngine;
using System.Collections;

public class DataResetPopup : MonoBehaviour 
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
		Debug.LogError ("DataResetPopup Reset");
        uiWidget.alpha = 0;
        StartCoroutine(CoReset());
    }

    IEnumerator CoReset()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Popup.PopupAcceptCancel(string.Empty, Localization.Get("data reset text"), GoDataReset, GoBack);
    }

    private void OnClick(GameObject sender)
    {
        if (sender.name == "YesButton")
        {
            GoDataReset();
        }
        else if (sender.name == "NoButton")
        {
            GoBack();
        }
    }

    private void GoDataReset()
    {
		Debug.LogError ("GoDataReset");
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
        // DataReset runs at once, before the coroutine yields, so the reset has already happened
        // even if OnDisable stops CoDataReset before it reaches the settings UI.
        Singleton<WindIsComing>.Instance.Data.DataReset();
        StartCoroutine(CoDataReset());
    }

    IEnumerator CoDataReset()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
    }

    private void GoBack()
    {
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);

        StartCoroutine(CoBack());
    }

    IEnumerator CoBack()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
    }
}
