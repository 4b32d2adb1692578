/*
 * Drives the in-game HUD and switches among the play, pause, continue, game-over and popup panels.
 * During the GAME state, FixedUpdate turns the glider's reset count and distance into the score
 * and flags a new record once per run. LateUpdate re-projects the altitude tag and the ground
 * distance markers from the world camera onto the UI camera each frame. Most Go methods hide every
 * panel, show at most one, set WindIsComing's gameState where relevant and hand off to Scene.
 * bestRecord stays set until Reset clears it, so Reset belongs at the start of each run.
 */
using UnityEngine;

public class GameUI : MonoBehaviour
{
    Animator animator;

    public GamePlayUI playUI;
    public GamePauseUI pauseUI;
    public GameContinueUI continueUI;
    public GameOverUI gameoverUI;
    public GamePopupUI popupUI;

    public UILabel score;
    public UILabel bestscore;

    public Transform hud;
    public Transform altitude;
    public UILabel altitudeLabel;
    public Transform[] distances;
    public UILabel[] distancesLabel;

    /// <summary>
    /// Becomes true the first time a run's score passes the saved best. Only Reset sets it back to
    /// false, so the record label and effect fire once per run.
    /// </summary>
    public bool bestRecord;
    public GameObject bestRecordEffect;

    /// <summary>
    /// Kept between frames. GameUIUpdate rewrites it only in FLY or TAKEOFF, so in any other fly
    /// state the last speed text stays on the altitude label.
    /// </summary>
    private string speed_text;
    public UILabel deubgAni;

	void Awake()
    {
	}
	
	void Start()
    {
	}
	
	void Update()
    {
    }

    void LateUpdate()
    {
        // Running in LateUpdate means the projected markers use positions after this frame's
        // Update callbacks have moved things.
        GameUIUpdate();
    }

    void FixedUpdate()
    {
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME)
        {
            // Total distance is whole reset segments plus the distance since the last reset,
            // truncated toward zero by the long cast. For example, 2 resets with a reset distance
            // of 1000 and a distance of 350.7 give 2350.
            long _score = (long)(Singleton<WindIsComing>.Instance.Data.Glider.positionResetCount * GameConsts.PositionResetDistance + Singleton<WindIsComing>.Instance.Data.Glider.distance);
            // A zero or negative total is shown as 0.
            if (_score > 0)
            {
                score.text = _score.ToString("0");
            }
            else
            {
                score.text = "0";
            }

            // Compares against the saved best. On the first frame the run beats it, the best label
            // becomes NEW RECORD and the effect turns on; later frames skip this because
            // bestRecord is already true.
            if (bestRecord == false && _score > Singleton<WindIsComing>.Instance.Data.Save.best_distance)
            {
                bestRecord = true;
                bestscore.text = "NEW RECORD";
                bestRecordEffect.gameObject.SetActive(true);
            }
        }
    }

    void GameUIUpdate()
    {
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME)
        {
            // Projects the glider's altitude pivot to viewport space with the world camera, then
            // back out through the UI camera, which places the tag over the glider on the UI.
            Vector3 _viewPos = Singleton<WindIsComing>.Instance.Scene.Camera.worldCamera.WorldToViewportPoint(Singleton<WindIsComing>.Instance.Scene.Glider.altitudePivot.transform.position);
            altitude.transform.position = Singleton<WindIsComing>.Instance.Scene.Camera.uiCamera.ViewportToWorldPoint(_viewPos);
            Vector3 _uiPos = altitude.transform.localPosition;
            // Rounds the local position to whole units and zeroes z, so the tag sits at depth 0
            // inside its parent.
            _uiPos.x = Mathf.RoundToInt(_uiPos.x);
            _uiPos.y = Mathf.RoundToInt(_uiPos.y);
            _uiPos.z = 0;
            altitude.transform.localPosition = _uiPos;

            GliderBase _glider = Singleton<WindIsComing>.Instance.Scene.Glider.glider;

            if (_glider.flyState == GameConsts.FLY_STATE.FLY)
            {
                // Formats forward (z) speed with optional digits. For example, 12.34 gives "
                // 12.3m/s" and 0.5 gives " .5m/s".
                speed_text = string.Format(" {0:##.#m/s}", _glider.GetSpeed().z);
            }
            else if (_glider.flyState == GameConsts.FLY_STATE.TAKEOFF)
            {
                speed_text = string.Empty;
            }

            // Above 50 the altitude is drawn in white, from 1 to 50 in yellow, and below 1 the
            // label is cleared. The number is rounded and given thousands separators, so 1234.6
            // shows as 1,235m ↑.
            if (_glider.transform.position.y > 50)
            {
                altitudeLabel.text = string.Format("[FFFFFF]{0:#,###m ↑} [FFFFFF]{1}", _glider.transform.position.y, speed_text);
            }
            else if (_glider.transform.position.y >= 1)
            {
                altitudeLabel.text = string.Format("[FFFF00]{0:#,###m ↑} [FFFFFF]{1}", _glider.transform.position.y, speed_text);
            }
            else
            {
                altitudeLabel.text = string.Empty;
            }

            // Repeats the same projection and rounding for each distance marker.
            // Ground.distancesPivot needs at least as many entries as distances, or the index goes
            // out of range.
            for (int i = 0; i < distances.Length; i++)
            {
                _viewPos = Singleton<WindIsComing>.Instance.Scene.Camera.worldCamera.WorldToViewportPoint(Singleton<WindIsComing>.Instance.Scene.Ground.distancesPivot[i].transform.position);
                distances[i].transform.position = Singleton<WindIsComing>.Instance.Scene.Camera.uiCamera.ViewportToWorldPoint(_viewPos);
                _uiPos = distances[i].transform.localPosition;
                _uiPos.x = Mathf.RoundToInt(_uiPos.x);
                _uiPos.y = Mathf.RoundToInt(_uiPos.y);
                _uiPos.z = 0;
                distances[i].transform.localPosition = _uiPos;
            }
        }
    }

	void OnEnable()
    {
	}

    void OnDisable()
    {
        // Stops running coroutines and hides all five panels. OnEnable does nothing, so they stay
        // hidden until Init, Reset or a Go method shows one.
        StopAllCoroutines();
        playUI.gameObject.SetActive(false);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(false);
        gameoverUI.gameObject.SetActive(false);
        popupUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows only the play panel and hides the record effect. Unlike Reset, it leaves score, the
    /// best label, bestRecord and Common untouched.
    /// </summary>
    public void Init()
    {
        playUI.gameObject.SetActive(true);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(false);
        gameoverUI.gameObject.SetActive(false);
        popupUI.gameObject.SetActive(false);
        bestRecordEffect.gameObject.SetActive(false);
    }

    public void Reset()
    {
        playUI.gameObject.SetActive(true);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(false);
        gameoverUI.gameObject.SetActive(false);
        popupUI.gameObject.SetActive(false);
        bestRecordEffect.gameObject.SetActive(false);
        score.text = "0";
        bestRecord = false;
        
        // The localized word becomes a custom numeric format whose trailing 0 takes the whole best
        // distance. For example, "BEST" with a best of 1234 gives "BEST 1234". With no best yet,
        // the text is built directly with a literal 0.
        if (Singleton<WindIsComing>.Instance.Data.Save.best_distance > 0)
        {
            bestscore.text = Singleton<WindIsComing>.Instance.Data.Save.best_distance.ToString(Localization.Get("best", true) + " 0");
        }
        else
        {
            bestscore.text = Localization.Get("best", true) + " 0";
        }

        Singleton<WindIsComing>.Instance.Scene.Common.Reset();
    }

    public void AddSmallDia()
    {
        // Adds one piece to both the current and total counters, plays the pickup effect and
        // resets Common. Nothing is written to storage here.
        Singleton<WindIsComing>.Instance.Data.Save.dia_piece++;
        Singleton<WindIsComing>.Instance.Data.Save.total_dia_piece++;
        Singleton<WindIsComing>.Instance.Scene.Common.smallDiaEffect.Play();
        Singleton<WindIsComing>.Instance.Scene.Common.Reset();
    }

    public void SetState(GameConsts.FLY_STATE flyState)
    {
        // Only ARRIVE reacts, by showing the continue panel on top of whatever is already active.
        // Other states change nothing.
        if (flyState == GameConsts.FLY_STATE.ARRIVE)
        {
            continueUI.gameObject.SetActive(true);
        }
    }

    public void GoPauseUI(bool value)
    {
        Debug.LogError("Pause:" + value);
        // Stores the flag first and branches on the stored value. Pausing shows the pause panel,
        // sets PAUSE and pauses the scene; resuming shows the play panel, sets PLAY and resumes
        // it.
        Singleton<WindIsComing>.Instance.Scene.pause = value;
        if (Singleton<WindIsComing>.Instance.Scene.pause == true)
        {
            playUI.gameObject.SetActive(false);
            pauseUI.gameObject.SetActive(true);
            continueUI.gameObject.SetActive(false);
            gameoverUI.gameObject.SetActive(false);
            popupUI.gameObject.SetActive(false);
            pauseUI.Reset();
            Singleton<WindIsComing>.Instance.gameState = GameConsts.GAME_STATE.PAUSE;
            Singleton<WindIsComing>.Instance.Scene.Pause();
        }
        else
        {
            playUI.gameObject.SetActive(true);
            continueUI.gameObject.SetActive(false);
            gameoverUI.gameObject.SetActive(false);
            pauseUI.gameObject.SetActive(false);
            popupUI.gameObject.SetActive(false);
            playUI.Reset();
            Singleton<WindIsComing>.Instance.gameState = GameConsts.GAME_STATE.PLAY;
            Singleton<WindIsComing>.Instance.Scene.Resume();
        }
    }

    public void GoContinueUI()
    {
        playUI.gameObject.SetActive(false);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(true);
        gameoverUI.gameObject.SetActive(false);
        popupUI.gameObject.SetActive(false);
        // Enters CONTINUE with only a freshly reset continue panel shown. The scene is not called
        // here.
        continueUI.Reset();
        Singleton<WindIsComing>.Instance.gameState = GameConsts.GAME_STATE.CONTINUE;
    }

    public void GoContinue()
    {
        playUI.gameObject.SetActive(false);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(false);
        gameoverUI.gameObject.SetActive(false);
        popupUI.gameObject.SetActive(false);
        // Hides every panel and leaves the rest of the continue step to the scene.
        Singleton<WindIsComing>.Instance.Scene.GoContinue();
    }

    public void GoGameOverUI()
    {
        playUI.gameObject.SetActive(false);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(false);
        gameoverUI.gameObject.SetActive(true);
        popupUI.gameObject.SetActive(false);
        // Posts to the leaderboard and saves data before switching to OVER and resetting the
        // game-over panel.
        Singleton<WindIsComing>.Instance.Social.PostToLeaderboard();
        Singleton<WindIsComing>.Instance.Data.DataSave();
        Singleton<WindIsComing>.Instance.gameState = GameConsts.GAME_STATE.OVER;
        gameoverUI.Reset();
    }

    public void GoReplay()
    {
        playUI.gameObject.SetActive(false);
        pauseUI.gameObject.SetActive(false);
        continueUI.gameObject.SetActive(false);
        gameoverUI.gameObject.SetActive(false);
        popupUI.gameObject.SetActive(false);
        Singleton<WindIsComing>.Instance.Scene.GoReplay();
    }

    public void GoTitle(bool reset)
    {
        Debug.LogError("GoTitle");
        // Leaves the panels as they are and passes reset straight through to the scene.
        Singleton<WindIsComing>.Instance.Scene.GoTitle(reset);
    }
}
