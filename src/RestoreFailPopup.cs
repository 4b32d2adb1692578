/*
 * Shows the localized "restore fail text" in the native one-button dialog, opened one frame after
 * Reset with GoBack as its accept action. The OkButton and the Escape key also reach GoBack. It
 * plays a sound and, a frame later, opens the settings UI.
 */
using UnityEngine;
using System.Collections;

public class RestoreFailPopup : MonoBehaviour 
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
        Debug.LogError("RestoreFailPopup Reset");
        StartCoroutine(CoReset());
    }

    IEnumerator CoReset()
    {
        yield return null;

        Singleton<WindIsComing>.Instance.Popup.PopupAccept(string.Empty, Localization.Get("restore fail text"), GoBack);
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

        // Unlike the purchase popups, this path goes to settings without checking the game or
        // title state.
        Singleton<WindIsComing>.Instance.Scene.Title.GoSettingUI();
    }
}
