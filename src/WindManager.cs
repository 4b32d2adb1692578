/*
 * Runs one gust of wind at a time during play. Update watches the game and glider states, Create
 * spawns a gust once the glider has flown for Wind_CreateDefaultTime, and Move brings it closer
 * each frame until a tap or the miss distance ends it in Grade. Grade turns the gap into a grade,
 * keeps the combo and level counts, and passes the result to the play screen, the glider and the
 * sound. After a grade no new gust comes until Reset is called from outside, while Clear drops a
 * gust untapped when play stops. While help is on, the first gusts stop near the glider in a
 * tutorial that a tap ends with a PERFECT.
 */
using UnityEngine;

/// <summary>
/// The gusts of wind: while the glider flies one gust at a time closes in, and a tap grades how
/// near it was. The grade goes to the play screen, the glider and the sound.
/// </summary>
public class WindManager : MonoBehaviour
{
    // A tap within one fifth of the miss distance is PERFECT, within two fifths EXCELLENT, and so
    // on up to NICE at the whole miss distance.
    private const float BandWidth               = GameConsts.Wind_MissDistance / 5.0f;

    /// <summary>
    /// One colour per grade, used both for the gust while it closes in (through GetColor) and for
    /// the graded result.
    /// </summary>
    private static readonly Color32 PerfectColor    = new Color32( 255, 214, 0, 255 );
    private static readonly Color32 ExcellentColor  = new Color32( 186, 104, 255, 255 );
    private static readonly Color32 GreatColor      = new Color32( 0, 200, 255, 255 );
    private static readonly Color32 GoodColor       = new Color32( 96, 224, 96, 255 );
    private static readonly Color32 NiceColor       = new Color32( 255, 255, 255, 255 );
    private static readonly Color32 MissColor       = new Color32( 255, 80, 80, 255 );

    /// <summary>
    /// True while a gust is closing in; Update only moves and grades a gust while this is set.
    /// </summary>
    private bool                    active;
    /// <summary>
    /// Set once a gust is graded and cleared only by Reset, so Update creates no further gust until
    /// then.
    /// </summary>
    private bool                    hit;
    /// <summary>
    /// True while the gust is held still in a tutorial stop, waiting for the tap.
    /// </summary>
    private bool                    tutorial;
    /// <summary>
    /// Flying time counted since the last gust or reset; a gust is created when it reaches
    /// Wind_CreateDefaultTime.
    /// </summary>
    private float                   createTime;
    /// <summary>
    /// Gap from the gust to the glider: positive while it comes, zero at the glider, negative once
    /// it has passed.
    /// </summary>
    private float                   distance;
    /// <summary>
    /// The amount the gap shrinks by each second, fixed for the gust when it is created.
    /// </summary>
    private float                   speed;
    /// <summary>
    /// Gusts graded better than MISS since the run began; each one makes later gusts faster in
    /// Create.
    /// </summary>
    private int                     level;
    /// <summary>
    /// Tutorial stops given since the last takeoff, checked against Game_TutorialCount.
    /// </summary>
    private int                     tutorialCount;
    /// <summary>
    /// The game state seen on the last frame, so the takeoff step below runs once per change and
    /// not every frame.
    /// </summary>
    private GameConsts.GAME_STATE   preGameState;

    private void Awake()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        WindIsComing game                       = Singleton<WindIsComing>.Instance;
        if( game == null || game.Scene == null )
        {
            return;
        }

        // A flight starts at each takeoff; a new run (not a continue) also starts the level again.
        if( game.gameState != preGameState )
        {
            if( game.gameState == GameConsts.GAME_STATE.TAKEOFF )
            {
                this.tutorialCount              = 0;
                // A continue keeps the level, so the gusts stay as fast as they were before it.
                if( game.Data.Glider.continueCount == 0 )
                {
                    this.level                  = 0;
                }
            }
            preGameState                        = game.gameState;
        }

        if( game.state != GameConsts.STATE.GAME )
        {
            if( active )
            {
                this.Clear();
            }
            return;
        }

        // A paused game keeps the gust where it is.
        if( game.gameState == GameConsts.GAME_STATE.PAUSE )
        {
            return;
        }

        // Any game state other than PLAY or PAUSE drops the gust on show.
        if( game.gameState != GameConsts.GAME_STATE.PLAY )
        {
            if( active )
            {
                this.Clear();
            }
            return;
        }

        GliderBase glider                       = game.Scene.Glider.glider;

        if( active )
        {
            // The glider left its flight (it landed): the gust goes away.
            if( glider.flyState != GameConsts.FLY_STATE.FLY )
            {
                this.Clear();
                return;
            }

            this.Move( game );
        }
        else if( !hit )
        {
            if( glider.flyState == GameConsts.FLY_STATE.FLY )
            {
                createTime                      += Time.deltaTime;
                if( createTime >= GameConsts.Wind_CreateDefaultTime )
                {
                    this.Create( game );
                }
            }
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public void Init()
    {
        this.Reset();

        level                                   = 0;
        tutorialCount                           = 0;
        // NONE makes the first state that Update sees count as a change.
        preGameState                            = GameConsts.GAME_STATE.NONE;
    }

    /// <summary>
    /// Clears the gust so that the next one comes Wind_CreateDefaultTime later. Called at a run's
    /// start and when the glider's wind move ends.
    /// </summary>
    public void Reset()
    {
        active                                  = false;
        hit                                     = false;
        tutorial                                = false;
        createTime                              = 0.0f;
        distance                                = 0.0f;
        speed                                   = 0.0f;
    }

    private void Create( WindIsComing game )
    {
        // The extra speed grows with the glider's total_distance and with each graded gust
        // (level).
        float add                               = game.Data.Glider.total_distance * GameConsts.Wind_Add_Distance
                                                + level * GameConsts.Wind_Add_Level;

        // Base speed plus a random part plus the extra, with the extra capped at
        // Wind_DistanceMaxSpeed; the next step caps the whole sum at Wind_DefaultMaxSpeed.
        speed                                   = GameConsts.Wind_DefaultSpeed
                                                + Random.Range( GameConsts.Wind_RandomMinSpeed, GameConsts.Wind_RandomMaxSpeed )
                                                + Mathf.Min( GameConsts.Wind_DistanceMaxSpeed, add );
        speed                                   = Mathf.Min( speed, GameConsts.Wind_DefaultMaxSpeed );

        // The gust starts one second away.
        distance                                = speed;
        createTime                              = 0.0f;
        active                                  = true;
        hit                                     = false;
        tutorial                                = false;

        // The gust is shown at once, in the colour of the grade its starting gap would give.
        game.Scene.Game.playUI.SetPlayWind( true, distance, this.GetColor( distance ), speed );
    }

    private void Move( WindIsComing game )
    {
        GamePlayUI playUI                       = game.Scene.Game.playUI;

        if( tutorial )
        {
            // Something (the pause screen) let time run again: the tutorial freezes it once more.
            if( Time.timeScale != 0.0f )
            {
                playUI.GoTutorial();
            }
        }
        else
        {
            // With a speed of 8 the gap shrinks by 8 each second, so a gust created at distance 8
            // reaches the glider after one second.
            distance                            -= speed * Time.deltaTime;

            // With help on, each of the first Game_TutorialCount gusts after a takeoff stops as
            // soon as it enters the PERFECT band.
            if( game.Data.Save.help && tutorialCount < GameConsts.Game_TutorialCount && distance <= BandWidth )
            {
                tutorial                        = true;
                tutorialCount++;
                playUI.GoTutorial();
            }
        }

        playUI.SetPlayWind( true, distance, this.GetColor( distance ), speed );

        // A gust that is to stop for the tutorial takes no tap before it stops.
        bool waitTutorial                       = !tutorial && game.Data.Save.help && tutorialCount < GameConsts.Game_TutorialCount;

        // A tap is ignored while the loading screen blocks input. Otherwise even an early tap
        // grades the gust, and a gap beyond the miss distance gives MISS.
        if( !waitTutorial && this.Tapped() && game.Scene.Loading.InputEnable() )
        {
            this.Hit( game );
        }
        else if( !tutorial && distance <= -GameConsts.Wind_MissDistance )
        {
            this.Grade( game, GameConsts.WIND_STATE.MISS );
        }
    }

    /// <summary>
    /// A click counts only on the frame it is pressed, but a touch counts on every frame a finger
    /// is on the screen.
    /// </summary>
    private bool Tapped()
    {
        return Input.GetMouseButtonDown( 0 ) || Input.touchCount > 0;
    }

    private void Hit( WindIsComing game )
    {
        // A tap during a tutorial stop always grades PERFECT, whatever the gap.
        if( tutorial )
        {
            tutorial                            = false;
            game.Scene.Game.playUI.StopTutorial();

            // After the last tutorial stop, help is switched off in the save, so later takeoffs
            // get no stops.
            if( tutorialCount >= GameConsts.Game_TutorialCount )
            {
                game.Data.Save.help             = false;
            }

            this.Grade( game, GameConsts.WIND_STATE.PERFECT );
            return;
        }

        this.Grade( game, this.GetState( distance ) );
    }

    private void Grade( WindIsComing game, GameConsts.WIND_STATE state )
    {
        GamePlayUI playUI                       = game.Scene.Game.playUI;

        active                                  = false;
        hit                                     = true;

        if( state == GameConsts.WIND_STATE.PERFECT )
        {
            // The play screen reads the combo before it rises.
            float perfectDistance               = GameConsts.Wind_PerfectDistance;
            // With Game_ComboCount 3 and combo already at 3, this is the fourth PERFECT in a row,
            // so it shows the combo distance and becomes PERFECT_COMBO below.
            if( game.Data.Glider.combo + 1 > GameConsts.Game_ComboCount )
            {
                perfectDistance                 = GameConsts.Wind_PerfectComboDistance;
            }
            playUI.SetSelectWind( perfectDistance, PerfectColor, 5 );

            game.Data.Glider.combo++;
            if( game.Data.Glider.combo > GameConsts.Game_ComboCount )
            {
                state                           = GameConsts.WIND_STATE.PERFECT_COMBO;
            }
        }
        else
        {
            // Any grade but PERFECT breaks the combo.
            game.Data.Glider.combo              = 0;

            if( state == GameConsts.WIND_STATE.EXCELLENT )
            {
                playUI.SetSelectWind( GameConsts.Wind_ExcellentDistance, ExcellentColor, 4 );
            }
            else if( state == GameConsts.WIND_STATE.GREAT )
            {
                playUI.SetSelectWind( GameConsts.Wind_GreatDistance, GreatColor, 3 );
            }
            else if( state == GameConsts.WIND_STATE.GOOD )
            {
                playUI.SetSelectWind( GameConsts.Wind_GoodDistance, GoodColor, 2 );
            }
            else if( state == GameConsts.WIND_STATE.NICE )
            {
                playUI.SetSelectWind( GameConsts.Wind_NiceDistance, NiceColor, 1 );
            }
            else
            {
                playUI.SetSelectWind( GameConsts.Wind_MissDistance, MissColor, 0 );
            }
        }

        // A MISS does not raise the level, so missed gusts do not speed up later ones.
        if( state != GameConsts.WIND_STATE.MISS )
        {
            level++;
        }

        // The glider gets PERFECT_COMBO in place of PERFECT once the combo runs past
        // Game_ComboCount.
        game.Scene.Glider.Wind( state );
        game.Scene.Sound.PlayWind();

        if( state == GameConsts.WIND_STATE.PERFECT_COMBO )
        {
            game.Social.ReportAchievement( GameConsts.ACHIEVEMENTS.FANTASTIC_COMBO );
        }
    }

    /// <summary>
    /// The grade a tap gives at this gap, before or past the glider.
    /// </summary>
    private GameConsts.WIND_STATE GetState( float gap )
    {
        // A tap is timed the same way before and after the glider. With a miss distance of 1.0
        // (band 0.2), a gap of -0.35 gives d = 0.35, which is above 0.2 but not above 0.4, so the
        // grade is EXCELLENT. Each bound is inclusive, so exactly 0.2 is PERFECT.
        float d                                 = Mathf.Abs( gap );

        if( d <= BandWidth )
        {
            return GameConsts.WIND_STATE.PERFECT;
        }
        else if( d <= BandWidth * 2.0f )
        {
            return GameConsts.WIND_STATE.EXCELLENT;
        }
        else if( d <= BandWidth * 3.0f )
        {
            return GameConsts.WIND_STATE.GREAT;
        }
        else if( d <= BandWidth * 4.0f )
        {
            return GameConsts.WIND_STATE.GOOD;
        }
        else if( d <= GameConsts.Wind_MissDistance )
        {
            return GameConsts.WIND_STATE.NICE;
        }

        // Only a gap beyond the miss distance on either side, such as a tap made too early, is a
        // MISS.
        return GameConsts.WIND_STATE.MISS;
    }

    private Color32 GetColor( float gap )
    {
        // The gust's colour shows the grade a tap would give right now.
        switch( this.GetState( gap ) )
        {
            case GameConsts.WIND_STATE.PERFECT:
                return PerfectColor;
            case GameConsts.WIND_STATE.EXCELLENT:
                return ExcellentColor;
            case GameConsts.WIND_STATE.GREAT:
                return GreatColor;
            case GameConsts.WIND_STATE.GOOD:
                return GoodColor;
            case GameConsts.WIND_STATE.NICE:
                return NiceColor;
        }

        // A MISS, or any grade not listed above, falls back to the miss colour.
        return MissColor;
    }

    /// <summary>
    /// The gust goes away untapped (the glider left its flight).
    /// </summary>
    private void Clear()
    {
        WindIsComing game                       = Singleton<WindIsComing>.Instance;

        // A gust dropped during a tutorial stop ends that stop too.
        if( tutorial )
        {
            game.Scene.Game.playUI.StopTutorial();
        }

        // Reset also clears hit, so a new gust can come after the usual delay.
        this.Reset();
        game.Scene.Game.playUI.SetPlayWind( false, 0.0f, NiceColor, 0.0f );
    }
}
