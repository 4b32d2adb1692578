/*
 * Plays a looping tap hint over a paused game. Play shows the hand and text, starts CoTutorial and
 * sets Time.timeScale to 0. Stop hides everything, cancels the animation and sets timeScale back
 * to 1. Every wait and step uses real time (WaitForSecondsRealtime, RealTime.deltaTime), so the
 * animation keeps moving while game time is frozen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayTutorialUI : MonoBehaviour 
{
	public GameObject tap_00;
	public UISprite tap_01;
	public UISprite tap_02;
	public GameObject text;

	private void Awake()
	{
		tap_00.SetActive( false );
		tap_01.gameObject.SetActive( false );
		tap_02.gameObject.SetActive( false );
		text.SetActive( false );
	}

	// Use this for initialization
	private void Start () 
	{
		
	}

	private void OnEnable() 
	{

	}

	private void OnDisable()
	{
		StopAllCoroutines();
	}

	private void Update () 
	{
	}

	public void Play()
	{
		tap_00.SetActive( true );
		tap_01.gameObject.SetActive( false );
		tap_02.gameObject.SetActive( false );
		text.SetActive( true );

		StartCoroutine( CoTutorial() );
		Time.timeScale = 0.0f;
	}
	
	public void Stop()
	{
		tap_00.SetActive( false );
		tap_01.gameObject.SetActive( false );
		tap_02.gameObject.SetActive( false );
		text.SetActive( false );

		StopAllCoroutines();
		Time.timeScale = 1.0f;
	}
	
	private IEnumerator CoTutorial()
	{
		while( true )
		{
			// Each cycle waits 0.75 s, starts the hand press (not waited on), waits 0.4 s, and
			// then runs the ripple to its end. The 0.5 s press therefore overlaps the ripple by
			// about 0.1 s. Scale and ripple sprites are reset before the next cycle.
			yield return new WaitForSecondsRealtime( 0.75f );
			StartCoroutine( CoTap00() );
			yield return new WaitForSecondsRealtime( 0.4f );
			yield return StartCoroutine( CoTap() );
			tap_00.transform.localScale 				= Vector3.one;
			tap_01.gameObject.SetActive( false );
			tap_02.gameObject.SetActive( false );
		}
	}
	
	private IEnumerator CoTap00()
	{
		Vector3 targetScale						= new Vector3( 0.9f, 0.9f, 0.9f );
		float targetTime						= 0.5f;
		float elapsedTime						= 0.0f;

		tap_00.transform.localScale 				= Vector3.one;
		yield return new WaitForEndOfFrame();

		while( elapsedTime < targetTime )
		{
			// This lerps from the current scale, not the starting one, so the motion eases out. At
			// halfway, t = 0.5, each frame covers half the remaining gap.
			tap_00.transform.localScale 			= Vector3.Lerp( tap_00.transform.localScale, targetScale, elapsedTime / targetTime );
			elapsedTime 							+= RealTime.deltaTime;
			
			yield return null;
		}
		
		// Snaps to the exact target, since the eased lerp never quite reaches it.
		tap_00.transform.localScale 				= targetScale;
	}

	private IEnumerator CoTap()
	{
		Vector3 targetScale						= new Vector3( 2.0f, 2.0f, 2.0f );
		Color32 targetColor						= new Color32( 255, 255, 255, 0 );
		float targetTime						= 0.5f;
		float elapsedTime						= 0.0f;
		
		tap_01.gameObject.SetActive( true );
		tap_01.color							= new Color32( 255, 255, 255, 255 );
		tap_02.gameObject.SetActive( true );
		tap_02.transform.localScale				= Vector3.one;
		tap_02.color							= new Color32( 255, 255, 255, 255 );
		yield return new WaitForEndOfFrame();
		
		while( elapsedTime < targetTime )
		{
			// Alpha fades toward 0 and tap_02 grows toward twice its size, with the same easing as
			// CoTap00. The final values are not snapped here, because CoTutorial hides both
			// sprites afterwards.
			tap_01.color			 			= Color.Lerp( tap_01.color, targetColor, elapsedTime / targetTime );
			tap_02.color			 			= Color.Lerp( tap_02.color, targetColor, elapsedTime / targetTime );
			tap_02.transform.localScale			= Vector3.Lerp( tap_02.transform.localScale, targetScale, elapsedTime / targetTime );
			elapsedTime 						+= RealTime.deltaTime;
			
			yield return null;
		}
		
		yield return null;
	}
}
