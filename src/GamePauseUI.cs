/*
 * Runs the pause overlay. Reset fades the widget in and then sets Time.timeScale to 0, so the fade
 * itself runs before time freezes. Resuming (the pause button or Escape) and exiting (the home
 * button) both set timeScale back to 1 before they start the fade-out coroutine. Resume then
 * closes the overlay through GoPauseUI(false), and exit goes to the title screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePauseUI : MonoBehaviour 
{
	private UIWidget uiWidget;

	public UIButton pauseButton;
	public UIButton homeButton;
	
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
		if( Input.GetKeyDown( KeyCode.Escape ) && Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable() )
		{
			this.GoBack();
		}
	}
	
	private void OnEnable()
	{
		Debug.LogError( "GamePauseUI OnEnable" );
	}
	
	private void OnDisable()
	{
		Debug.LogError("GamePauseUI OnDisable");
		StopAllCoroutines();
		// Zeroing alpha here means a fade cut short by StopAllCoroutines does not leave the
		// overlay half visible.
		uiWidget.alpha = 0.0f;
	}
	
	private void OnDestroy()
	{
		UIEventListener.Get( pauseButton.gameObject ).onClick 			-= this.OnClick;
		UIEventListener.Get( homeButton.gameObject ).onClick 			-= this.OnClick;
	}
	
	private void Init()
	{	
		uiWidget = GetComponent<UIWidget>();
		// Starts hidden so nothing shows before the first Reset fades it in.
		uiWidget.alpha = 0.0f;
		
		UIEventListener.Get( pauseButton.gameObject ).onClick 			+= this.OnClick;
		UIEventListener.Get( homeButton.gameObject ).onClick 			+= this.OnClick;
	}
	
	public void Reset()
	{             
		Debug.LogError("GamePauseUI Reset");
		uiWidget.alpha = 0.0f;

		StartCoroutine( CoReset() );
	}
	
	private IEnumerator CoReset()
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeIn( false, uiWidget ) );
		Time.timeScale = 0.0f;
	}

	private void OnClick( GameObject sender )
	{
		if( sender.name == "PauseButton" )
		{
			this.GoBack();
		}
		else if( sender.name == "HomeButton" )
		{
			this.GoExit();
		}
	}

	private void GoBack()
	{         
		// Time is restored right away, before the fade-out coroutine starts, and set again after
		// the overlay closes.
		Time.timeScale = 1.0f;
		Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);
		
		this.StartCoroutine( CoBack() );
	}
	
	private IEnumerator CoBack()
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut( false, uiWidget ) );
		Singleton<WindIsComing>.Instance.Scene.Game.GoPauseUI( false );
        Time.timeScale = 1.0f;
    }
    
	private void GoExit()
	{
		Time.timeScale = 1.0f;
		Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(GameConsts.SoundDia.DIA_1);
		
		this.StartCoroutine( CoExit() );
	}
	
	private IEnumerator CoExit()
	{
		yield return StartCoroutine( Singleton<WindIsComing>.Instance.Scene.Loading.FadeOut( false, uiWidget ) );
		Singleton<WindIsComing>.Instance.Scene.Game.GoTitle( true );
	}
}
