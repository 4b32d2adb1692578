/*
 * Runs the game-over panel. Awake hooks all seven buttons to one OnClick handler, which picks an
 * action from the clicked object's name, and OnDestroy removes those same handlers. Outside code
 * calls the public Reset each time the panel is shown: it decides whether the gift appears, lays
 * out the bottom button row, hides the widget and starts CoReset, which may show an interstitial
 * ad before the fade-in. Replay, Home and the gift and reward actions play a sound and run a
 * coroutine that waits for a fade-out before handing control to the game scene or the gift effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOverUI : MonoBehaviour 
{
	private UIWidget uiWidget;

	public GameObject	ads;
	public GameObject	gift;

	public UIButton	replayButton;
	public UIButton	adsButton;
	public UIButton	giftButton;
	public UIButton	homeButton;
	public UIButton	starButton;
	public UIButton	shareButton;
	public UIButton	leaderboardButton;
	
	private void Awake()
	{
		this.Init();
	}
	
	// Use this for initialization
	private void Start()
	{

	}

	// Update is called once per frame
	private void Update() 
	{
		// Escape does the same as the Home button, but only while the loader reports that input is
		// enabled.
		if( Input.GetKeyDown( KeyCode.Escape ) && Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable() )
		{
			this.GoBack();
		}
	}

	private void OnEnable()
	{
		
	}
	
	private void OnDisable()
	{
		StopAllCoroutines();
		// Stopping coroutines can halt a fade part way through, so alpha is forced to zero to make
		// the next Reset start from a hidden panel.
		uiWidget.alpha = 0.0f;
	}

	private void OnDestroy()
	{
		UIEventListener.Get( replayButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( adsButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( giftButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( homeButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( starButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( shareButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( leaderboardButton.gameObject ).onClick 	-= this.OnClick;
	}
	
	private void Init()
	{	
		// The ads object is turned on only here, once per component, and GoAds turns it off; Reset
		// never turns it back on.
		ads.SetActive( true );

		uiWidget = GetComponent<UIWidget>();
		
		UIEventListener.Get( replayButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( adsButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( giftButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( homeButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( starButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( shareButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( leaderboardButton.gameObject ).onClick 	+= this.OnClick;
	}

	public void Reset()
	{
		// The gift flag is set whenever total_takeoff is an exact multiple of Game_GiftTakeOff. If
		// that constant were 5, takeoffs 5, 10 and 15 would set it, and so would a count of 0.
		if( Singleton<WindIsComing>.Instance.Data.Save.total_takeoff % GameConsts.Game_GiftTakeOff == 0 ) Singleton<WindIsComing>.Instance.Data.Save.gift 				= true; 

		// The takeoff gift is checked before the achievement gift, and only one flag is cleared
		// per call. If both are set, the achievement flag stays set and shows the gift again on
		// the next Reset.
		if( Singleton<WindIsComing>.Instance.Data.Save.gift )
		{
			gift.SetActive( true );
			Singleton<WindIsComing>.Instance.Data.Save.gift 				= false;
		}
		else if( Singleton<WindIsComing>.Instance.Data.Save.gift_achievement )
		{
			gift.SetActive( true );
			Singleton<WindIsComing>.Instance.Data.Save.gift_achievement 	= false;
		}
		else
		{
			gift.SetActive( false );
		}

		// With the leaderboard visible, four buttons sit 120 units apart, centred at -180, -60, 60
		// and 180. Without it, three buttons sit at -120, 0 and 120. The parent transforms are
		// moved, not the buttons themselves.
		if( Singleton<WindIsComing>.Instance.Social.Authenticated )
		{
			homeButton.transform.parent.localPosition		= new Vector3( -180f, 0f, 0f );
			starButton.transform.parent.localPosition		= new Vector3( -60f, 0f, 0f );
			shareButton.transform.parent.localPosition		= new Vector3( 60f, 0f, 0f );
			leaderboardButton.transform.parent.localPosition= new Vector3( 180f, 0f, 0f );
			leaderboardButton.transform.parent.gameObject.SetActive( true );
		}
		else
		{
			homeButton.transform.parent.localPosition		= new Vector3( -120f, 0f, 0f );
			starButton.transform.parent.localPosition		= new Vector3( 0f, 0f, 0f );
			shareButton.transform.parent.localPosition		= new Vector3( 120f, 0f, 0f );

			leaderboardButton.transform.parent.gameObject.SetActive( false );
		}
		
		uiWidget.alpha = 0.0f;
	
		StartCoroutine( CoReset() );
	}
	
	private IEnumerator CoReset()
	{
		// All three tests must pass, and && stops early, so ReadyInterstitialAd is only asked when
		// ads are on and the takeoff count is a multiple of AdsInterstitial_TakeOff.
		if( Singleton<WindIsComing>.Instance.Data.Save.ads && Singleton<WindIsComing>.Instance.Data.Save.total_takeoff % GameConsts.AdsInterstitial_TakeOff == 0 && Singleton<WindIsComing>.Instance.Ads.ReadyInterstitialAd() )
		{
			Singleton<WindIsComing>.Instance.Ads.ShowInterstitialAd();
			
			// The loop checks every frame and holds back the fade-in until the ad reports
			// complete. While it waits, the panel stays at alpha zero.
			while( !Singleton<WindIsComing>.Instance.Ads.CompleteInterstitialAd() )
			{
				yield return null;
			}
		}
		
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn( false, uiWidget ) );
	}
	
	private void OnClick( GameObject sender )
	{
		// Names must match the scene objects exactly. Any other name is ignored.
		if( sender.name == "ReplayButton" )
		{
			this.GoReplay();
		}
		else if( sender.name == "AdsButton" ) 
		{
			// This only asks for a reward video; no sound plays and no fade happens here.
			Singleton<WindIsComing>.Instance.Ads.ShowRewardBasedVideoAd( GameConsts.REWARDVIDEO_TYPE.DIAMOND );
		}
		else if( sender.name == "GiftButton" ) 
		{
			this.GoGift( GameConsts.Game_GiftDia );
		}
		else if( sender.name == "HomeButton" )
		{
			this.GoBack();
		}
		else if( sender.name == "StarButton" )
		{
			this.GoStar();
		}
		else if( sender.name == "ShareButton" )
		{
			this.GoShare();
		}
		else if( sender.name == "LeaderboardButton" )
		{
			this.GoLeaderboard();
		}
	}
	
	private void GoReplay()
	{
		Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
		
		this.StartCoroutine( CoReplay() );
	}
	
	private IEnumerator CoReplay()
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut( false, uiWidget ) );
		Singleton<WindIsComing>.Instance.Scene.Game.GoReplay();
	}
	
	public void GoAds( int dia )
	{
		Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);
		// Hiding the ads object right away stops a second press during the fade and gift effect.
		ads.SetActive( false );
		
		this.StartCoroutine( CoAds( dia ) );
	}
	
	/// <summary>
	/// Fades the panel out, plays the gift effect for the given amount, and then fades the panel
	/// back in, one after another.
	/// </summary>
	private IEnumerator CoAds( int dia )
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut( false, uiWidget ) );
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Effect.CoCreateGetGiftEffect( dia ) );
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn( false, uiWidget ) );
	}
	
	private void GoGift( int dia )
	{
		Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(2);
		gift.SetActive( false );
		
		this.StartCoroutine( CoGift( dia ) );
	}
	
	private IEnumerator CoGift( int dia )
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut( false, uiWidget ) );
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Effect.CoCreateGetGiftEffect( dia ) );
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn( false, uiWidget ) );
	}

	private void GoBack()
	{
		Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(3);

		this.StartCoroutine( CoBack() );
	}
	
	private IEnumerator CoBack()
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut( false, uiWidget ) );
		Singleton<WindIsComing>.Instance.Scene.Game.GoTitle( true );
	}
	
	private void GoStar()
	{
		Singleton<WindIsComing>.Instance.GoStarApp( false );
	}
	
	private void GoShare()
	{
		Singleton<WindIsComing>.Instance.GoShareApp( false );
	}

	private void GoLeaderboard()
	{
		Singleton<WindIsComing>.Instance.Social.ShowLeaderboardUI();
	}
}
