/*
 * Unlike the dialog-based popups, this one shows its own widget: Reset zeroes its alpha and fades
 * it in through the loading controller's FadeIn, and GoBack fades it out with FadeOut. The OK
 * button's click handler is added in Init and removed in OnDestroy, so each instance subscribes
 * once. The Escape key also triggers GoBack.
 */
using UnityEngine;
using System.Collections;

public class GetDiaPopup : MonoBehaviour 
{
    private UIWidget uiWidget;
    public UIButton okButton;
	public UIButton popupButton;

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
		UIEventListener.Get(okButton.gameObject).onClick -= OnClick;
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
		UIEventListener.Get(okButton.gameObject).onClick += OnClick;
    }

    public void Reset()
    {
		Debug.LogError ("LoginFailPopup Reset");
        uiWidget.alpha = 0;
        StartCoroutine(CoReset());
    }

    IEnumerator CoReset()
    {
		// The fade is started with this behaviour's StartCoroutine, so OnDisable's
		// StopAllCoroutines halts it along with CoReset.
		yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn(false, uiWidget));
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
		yield return StartCoroutine(Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut(false, uiWidget));
    }
}
