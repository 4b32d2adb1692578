/*
 * Drives the in-play HUD. The pause button and Escape both call GoBack, which asks the game scene
 * to open the pause UI. SetPlayWind shows the wind indicator with a colour and a speed label.
 * SetSelectWind colours the indicator and counts a distance label up to a value chosen by level.
 * GoTutorial and StopTutorial pass through to the tutorial component, which also controls
 * Time.timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GamePlayUI : MonoBehaviour 
{
    public GamePlayTutorialUI       tutorial;
    public UIButton                 pauseButton;
    public GameObject               wind;
	public UI2DSprite				windSprite;
	public UILabel					windLabel;
	private string                  wind_speed_text;
   
	public MeshRenderer			    renderer;

    private void Awake()
    {
        this.Init();
    }

    private void Start()
    {
        
    }

    private void Update()
    {
        if( Input.GetKeyDown( KeyCode.Escape ) && Singleton<WindIsComing>.Instance.Scene.Loading.InputEnable() )
        {
           this.GoBack();
        }

        if( Singleton<WindIsComing>.Instance.Data.Save.help == true )
        {
        }
    }
	
	private void OnEnable()
	{
		
	}
	
	private void OnDisable()
	{
        StopAllCoroutines();
	}

	private void OnDestroy()
	{
        UIEventListener.Get( pauseButton.gameObject ).onClick                   -= this.OnClick;
	}

	private void Init()
	{	
        UIEventListener.Get( pauseButton.gameObject ).onClick                   += this.OnClick;

        // Stopping the tutorial here also sets Time.timeScale to 1, so a fresh or reset HUD never
        // starts frozen.
        tutorial.Stop();
        wind.SetActive( false );
    }

	public void Reset()
	{
        Debug.LogError( "GamePlayUI Reset" );

        tutorial.Stop();
        wind.SetActive( false );
    }

    private GameObject GetClickedObject()
    {
        RaycastHit hit;
        GameObject clicked_object       = null;
        // Casts a ray from the glider camera through the mouse position. It returns the GameObject
        // of the first collider hit, or null if nothing is hit.
        Ray ray                         = Singleton<WindIsComing>.Instance.Scene.Camera.glierCamera.gliderCamera.ScreenPointToRay( Input.mousePosition );

        if( Physics.Raycast( ray.origin, ray.direction * 10.0f, out hit ) )
        {
            clicked_object              = hit.collider.gameObject;
        }

        return clicked_object;
    }
    
    public void OnClick( GameObject sender )
    {
		if( sender.name == "PauseButton" )
		{
			this.GoBack();
		}
    }
	
	public void ResetWind()
	{
		// Hides the indicator by clearing the label and setting alpha to 0 on the sprite and the
		// mesh material, without turning off the wind object.
		windLabel.text                  = string.Empty;
		Color32 clearColor		        = new Color32( 255, 255, 255, 0 );
        windSprite.color		        = clearColor;
		renderer.material.color	        = clearColor;
	}

    public void SetPlayWind( bool show, float distance, Color32 color, float speed )
    {
        wind.SetActive( show );

        windSprite.color                = color;
		renderer.material.color         = color;

        // 3.0 prints "3" and 0.5 prints "0.5".
        this.wind_speed_text            = string.Format( "{0}m/s", speed.ToString( "0.#" ) );

        windLabel.text                  = this.wind_speed_text;
    }

	public void SetSelectWind( float distance, Color32 color, int lv )
	{
		windSprite.color		        = color;
		renderer.material.color	        = color;

		StartCoroutine( CoSetSelectWind( lv, 1.0f ) );
	} 
	
	private IEnumerator CoSetSelectWind( int lv, float second )
	{
        float dst_y                     = 0.0f;
		string text		                = "{0}m ↑";

		// Level 0 switches to the down arrow and the miss distance. Levels 1 to 4 map to nice,
		// good, great and excellent. Level 5 picks the perfect distance until combo reaches
		// Game_ComboCount, and the combo distance from then on. Any other level keeps dst_y at 0.
		if( lv == 0 )
		{
			text	                    = "{0}m ↓";
            dst_y                       = GameConsts.Wind_MissDistance;
        }
		else if( lv == 1 )
		{
            dst_y                       = GameConsts.Wind_NiceDistance;
        }
		else if( lv == 2 )
		{
            dst_y                       = GameConsts.Wind_GoodDistance;
        }
		else if( lv == 3 )
		{
            dst_y                       = GameConsts.Wind_GreatDistance;
        }
		else if( lv == 4 )
		{
            dst_y                       = GameConsts.Wind_ExcellentDistance;
        }
		else if( lv == 5 )
		{
			if( Singleton<WindIsComing>.Instance.Data.Glider.combo < GameConsts.Game_ComboCount )
			{
			    if( Singleton<WindIsComing>.Instance.Data.Glider.combo == 0 )
			    {
				
			    }

                dst_y                   = GameConsts.Wind_PerfectDistance;
            }
			else
		    {
			    if( Singleton<WindIsComing>.Instance.Data.Glider.combo == GameConsts.Game_ComboCount)
			    {
			
			    }
			
                dst_y                   = GameConsts.Wind_PerfectComboDistance;
            }
		}
		
        float cnt_y                     = 0.0f;
        float elapsedTime               = 0.0f;
        string cnt_text                 = cnt_y.ToString( "##.#" );
      
        while( elapsedTime < second )
        {
            // This lerps from the current count with t = elapsed/second, so the count eases toward
            // dst_y. Unscaled time keeps it moving while timeScale is 0. The first pass has t = 0,
            // so the label first shows 0.
            cnt_y                       = Mathf.Lerp( cnt_y, dst_y, Mathf.Clamp01( elapsedTime / second ) );
            elapsedTime                 += Time.unscaledDeltaTime;
        
            cnt_text                    = cnt_y.ToString( "0.#" );
        
            // The loop stops early only when the count equals the target exactly. With a target of
            // 0, it stops on the first pass.
            if(  cnt_y != dst_y)
            {
                windLabel.text          = string.Format( text, cnt_text );
            }
            else
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        // The final label drops decimals: 12.4 shows as "12". A zero distance formats as an empty
        // string.
        cnt_text                        = dst_y.ToString( "#" );
        windLabel.text                  = string.Format( text, cnt_text );
	}

    public void GoTutorial()
    {
        tutorial.Play();
    }

    public void StopTutorial()
    {
        tutorial.Stop();
    }

    private void GoBack()
    {
        Debug.LogError( "GoBack" );
        Singleton<WindIsComing>.Instance.Scene.Sound.PlayDia(0);    
        // No fade happens here; the pause UI runs its own fade-in and time freeze.
        Singleton<WindIsComing>.Instance.Scene.Game.GoPauseUI( true );
    }
}
