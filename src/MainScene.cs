using UnityEngine;

/// <summary>
/// The game scene: holds every part, inits them once, and runs a flight from takeoff to arrival.
/// </summary>
public class MainScene : MonoBehaviour
{
    public GliderManager    Glider;
    public CameraManager    Camera;
    public GroundManager    Ground;
    public CloudManager     Cloud;
    public EffectManager    Effect;
    public ItemManager      Item;
    public WindManager      Wind;
    public SoundManager     Sound;
    public LoadingUI        Loading;
    public CommonUI         Common;
    public GameUI           Game;
    public TitleUI          Title;
    public SkyUI            Sky;
    public GameObject       light;

    [HideInInspector] public bool pause;

    // The position resets already counted when the current flight took off; the metres of this
    // flight are counted from there, since a continue keeps the run's counters.
    private long flightResetCount;

    // Whether Pause stopped a flight, so that Resume only gives back a speed Pause kept.
    private bool pausedFlight;

    public void Init()
    {
        pause = false;

        Loading.Reset();
        Sound.Init();
        Effect.Init();
        Sky.Init();
        Glider.Init();
        Camera.glierCamera.Init();
        Ground.Init();
        Cloud.Init();
        Item.Init();
        Wind.Init();

        Game.Init();
        Game.gameObject.SetActive(false);

        Title.Init();

        // The diamonds show once the data is loaded.
        Common.gameObject.SetActive(false);
    }

    public void GoPlay()
    {
        StartRun();
    }

    public void GoReplay()
    {
        StartRun();
    }

    private void StartRun()
    {
        Title.gameObject.SetActive(false);

        GliderData glider = Singleton<WindIsComing>.Instance.Data.Glider;
        glider.combo                = 0;
        glider.bonusDistance        = 0;
        glider.positionResetCount   = 0;
        glider.continueCount        = 0;
        glider.distance             = 0;
        glider.total_distance       = 0;

        Game.gameObject.SetActive(true);
        Game.Reset();

        ClearRun();
        TakeOff();
    }

    /// <summary>
    /// Time runs again, unpaused, and the items, gust (with its readout) and effects of the flight
    /// are gone.
    /// </summary>
    private void ClearRun()
    {
        Time.timeScale = 1f;
        pause = false;
        pausedFlight = false;

        Item.Reset();
        Wind.Reset();
        Game.playUI.Reset();
        Effect.Reset();
    }

    private void TakeOff()
    {
        Singleton<WindIsComing>.Instance.state      = GameConsts.STATE.GAME;
        Singleton<WindIsComing>.Instance.gameState  = GameConsts.GAME_STATE.TAKEOFF;

        flightResetCount = Singleton<WindIsComing>.Instance.Data.Glider.positionResetCount;

        Glider.Reset();
        Glider.Show(true);
        Ground.Reset();
        Glider.TakeOff();
        Camera.glierCamera.TakeOff();
    }

    public void Fly()
    {
        // A pause that began during the climb keeps its state; closing it sets PLAY.
        if (pause == false)
        {
            Singleton<WindIsComing>.Instance.gameState = GameConsts.GAME_STATE.PLAY;
        }

        Glider.Fly(true);
        Camera.glierCamera.Fly();
    }

    public void Landing()
    {
        Glider.Landing();
        Camera.glierCamera.Landing();

        Wind.Reset();
        Game.playUI.SetPlayWind(false, 0f, Color.white, 0f);
    }

    public void Arrive()
    {
        Glider.Arrive();
        Camera.glierCamera.Arrive();

        GliderData glider   = Singleton<WindIsComing>.Instance.Data.Glider;
        SaveData save       = Singleton<WindIsComing>.Instance.Data.Save;

        // The same score as GameUI shows.
        long score = (long)(glider.positionResetCount * GameConsts.PositionResetDistance + glider.distance);
        if (score > save.best_distance)
        {
            save.best_distance = score;
        }

        long flown = (glider.positionResetCount - flightResetCount) * 1000L + glider.distance;
        if (flown > 0)
        {
            save.total_distance += flown;
        }

        Singleton<WindIsComing>.Instance.Social.ReportAchievement(GameConsts.ACHIEVEMENTS.DISTANCE);
        Singleton<WindIsComing>.Instance.Data.DataSave();

        if (glider.continueCount < GameConsts.Game_Continue)
        {
            Game.GoContinueUI();
        }
        else
        {
            Game.GoGameOverUI();
        }
    }

    public void GoContinue()
    {
        Game.playUI.gameObject.SetActive(true);
        Game.pauseUI.gameObject.SetActive(false);
        Game.continueUI.gameObject.SetActive(false);
        Game.gameoverUI.gameObject.SetActive(false);
        Game.popupUI.gameObject.SetActive(false);

        ClearRun();
        TakeOff();
    }

    public void Pause()
    {
        GliderBase glider = Glider.glider;
        if (glider.flyState == GameConsts.FLY_STATE.FLY)
        {
            glider.PauseForce();
            pausedFlight = true;
        }
    }

    public void Resume()
    {
        GliderBase glider = Glider.glider;
        if (pausedFlight == true && glider.flyState == GameConsts.FLY_STATE.FLY)
        {
            glider.ResumeForce();
        }
        pausedFlight = false;
    }

    public void GoTitle(bool reset)
    {
        Game.gameObject.SetActive(false);

        ClearRun();

        Singleton<WindIsComing>.Instance.gameState = GameConsts.GAME_STATE.NONE;

        Title.Reset(reset);
    }

    /// <summary>
    /// Moves the glider back to the start of the z axis and everything around it by the same
    /// distance.
    /// </summary>
    public void PositionReset()
    {
        float distance = Glider.PositionReset();

        Ground.PositionReset(distance);
        Item.PositionReset(distance);
        Effect.PositionReset(distance);
    }
}
