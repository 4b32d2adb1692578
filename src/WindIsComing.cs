using UnityEngine;

/// <summary>
/// The game's root: holds the scene parts, the saved data and the current states, and starts the
/// game once every object of the scene is awake.
/// </summary>
public class WindIsComing : Singleton<WindIsComing>
{
    public MainScene        Scene;
    public SocialManager    Social;
    public AdsManager       Ads;
    public InAppManager     InApp;
    public PopupManager     Popup;

    [System.NonSerialized] public DataManager Data;

    [HideInInspector] public GameConsts.STATE          state       = GameConsts.STATE.NONE;
    [HideInInspector] public GameConsts.TITLE_STATE    titleState  = GameConsts.TITLE_STATE.LOGIN;
    [HideInInspector] public GameConsts.GAME_STATE     gameState   = GameConsts.GAME_STATE.NONE;

    private void Start()
    {
        // The data comes first: the scene parts read the save while they init.
        Data = new DataManager();

        Scene.Init();
        Popup.Init();
        Social.Init();
        Ads.Init();

        Scene.Title.GoLoginUI();
    }

    public void GoStarApp(bool shop)
    {
        Application.OpenURL(GetMarketUrl());

        if (shop == true)
        {
            Scene.Title.shopUI.GoStarBuy();
        }
    }

    public void GoShareApp(bool shop)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            ShareText(GameConsts.ProductName, GetMarketUrl());
        }

        if (shop == true)
        {
            Scene.Title.shopUI.GoShareBuy();
        }
    }

    private string GetMarketUrl()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return GameConsts.iOS_Market;
        }
        return GameConsts.Android_Market;
    }

    /// <summary>
    /// Opens Android's share chooser with a plain text ACTION_SEND intent.
    /// </summary>
    private void ShareText(string subject, string text)
    {
        using (AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent"))
        using (AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent"))
        using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
            intent.Call<AndroidJavaObject>("setType", "text/plain");
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), subject);
            intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), text);

            AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intent, subject);
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("startActivity", chooser);
        }
    }
}
