/*
 * Connects game code to a native Android alert dialog. Each Popup method stores up to three
 * callbacks, resets the loading controller, and calls a static method on a Java plugin class with
 * the title, the message, the button labels and the object name "PopupManager". OnOk, OnCancel,
 * OnNeutral and OnDismiss each take a string, log it, and run the matching stored callback if one
 * is set. Only one set of callbacks is held at a time, so opening a new dialog replaces the
 * actions of the previous one.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
    private System.Action actionCancel;
    private System.Action actionOk;
    private System.Action actionNeutral;
    
    private void Awake()
    {
	
    }

    private void Start()
    {
    }

    private void Update()
    {
    }

	public void Init()
	{
	}
    public void OnCancel(string s)
    {
        Debug.LogError(s + ":OnCancel");
        if (actionCancel != null)
		{
            actionCancel();
		}
    }

    public void OnOk(string s)
    {
        Debug.LogError(s + ":OnOk");
        if (actionOk != null)
		{
            actionOk();
		}
    }

    public void OnNeutral(string s)
    {
        Debug.LogError(s + ":OnNeutral");
        if (actionNeutral != null)
		{
            actionNeutral();
		}
    }

    public void OnDismiss(string s)
    {
        Debug.LogError(s + ":OnDismiss");
        // OnDismiss runs the cancel callback, so it behaves like OnCancel; after PopupAccept,
        // which stores a null cancel callback, it does nothing.
        if (actionCancel != null)
		{
            actionCancel();
		}
    }

    public void PopupAccept(string title, string message, System.Action accept)
    {
        Debug.LogError("PopupAccept");
        // Clearing cancel and neutral drops callbacks left over from an earlier dialog, so only
        // accept can fire.
        actionCancel = null;
        actionOk = accept;
        actionNeutral = null;

        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();

        UnityEngine.AndroidJNIHelper.debug = true;
        // The using block disposes the Java class reference once the static call returns.
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.sweetmelon.android.AndroidNativePopups"))
        {
            pluginClass.CallStatic("openAlertDialog", title, message, Localization.Get("ok"), "PopupManager");
        }
    }

    public void PopupAcceptCancel(string title, string message, System.Action accept, System.Action cancel)
    {
        Debug.LogError("PopupAcceptCancel");
        actionCancel = cancel;
        actionOk = accept;
        actionNeutral = null;

        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();

        UnityEngine.AndroidJNIHelper.debug = true;
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.sweetmelon.android.AndroidNativePopups"))
        {
            pluginClass.CallStatic("openAlertDialog", title, message, Localization.Get("yes"), Localization.Get("no"), "PopupManager");
        }
    }

    public void PopupNeutral(string title, string message, System.Action accept, System.Action neutral, System.Action cancel)
    {
        Debug.LogError("PopupNeutral");
        actionCancel = cancel;
        actionOk = accept;
        actionNeutral = neutral;

        Singleton<WindIsComing>.Instance.Scene.Loading.Reset();

        UnityEngine.AndroidJNIHelper.debug = true;
        using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.sweetmelon.android.AndroidNativePopups"))
        {
            // The neutral button's label is the fixed string "Neutral", while yes and no are
            // localized.
            pluginClass.CallStatic("openAlertDialog", title, message, Localization.Get("yes"), "Neutral", Localization.Get("no"), "PopupManager");
        }
    }

	public void PopupToast(string message)
	{
		UnityEngine.AndroidJNIHelper.debug = true;
		using (AndroidJavaClass pluginClass = new AndroidJavaClass("net.sweetmelon.android.AndroidNativePopups"))
		{
			pluginClass.CallStatic("openToast", message, 1);
		}

	}
}
