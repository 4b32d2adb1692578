/*
 * Keeps a set of follower transforms (camera, altitude, item, wind, effect and collider pivots)
 * placed around the glider each frame, builds one model holder per glider type with mirrored trail
 * pairs, and forwards game-phase calls (title, idle, takeoff, fly, wind ratings, landing, arrival)
 * to the glider and its animator. Init must run first, because it fills the model array that Reset
 * and SetGlider index. Most phase calls also set a camera look-at offset, and Update eases toward
 * it over the given seconds using unscaled time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GliderManager : MonoBehaviour
{
    public GliderBase glider;
    public GliderAnimator gliderAnimator;
    public GameObject gliderModelBasePrefab;
    public GliderModelBase gliderModelBase;
    /// <summary>
    /// Filled by Init from every GliderModelBase below this object, inactive ones included;
    /// SetGlider and Reset index into it.
    /// </summary>
    private GliderModelBase[] gliderModelBases;

    public Transform cameraPivot;
    public Transform altitudePivot;
    public Transform itemPivot;
    public Transform windPivot;
    public Transform effectPivot;
    public Transform gliderCollider;

    /// <summary>
    /// Camera offset applied each frame: x is used as an absolute x, while y and z are added to the
    /// glider's position.
    /// </summary>
    public Vector3 lookAtCurrentPos;
    private Vector3 lookAtTargetPos;
    private float lookAtElapsedTime;
    private float lookAtTargetTime;

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        GliderManagerUpdate();
    }

    void LateUpdate()
    {
    }

    void FixedUpdate()
    {
    }

    /// <summary>
    /// Runs every frame while a glider is assigned: first checks forward distance for a world
    /// reset, then eases the look-at offset, then moves every pivot to follow the glider.
    /// </summary>
    void GliderManagerUpdate()
    {
        if (glider != null)
        {
            // Once the glider passes PositionResetDistance along z the scene resets positions; the
            // reset counter only counts while the game state is GAME.
            if (glider.transform.position.z > GameConsts.PositionResetDistance)
            {
                if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME)
                {
                    Singleton<WindIsComing>.Instance.Data.Glider.positionResetCount++;
                }
                Singleton<WindIsComing>.Instance.Scene.PositionReset();
            }

            // Each frame moves the current offset toward the target by the fraction elapsed/target
            // of the remaining gap, so it speeds up over time; with 1 second, at 0.5 seconds
            // elapsed it covers half of what is left. A zero duration skips this branch, avoiding
            // a division by zero, and snaps to the target.
            if (lookAtElapsedTime < lookAtTargetTime)
            {
                lookAtCurrentPos = Vector3.Lerp(lookAtCurrentPos, lookAtTargetPos, Mathf.Clamp01(lookAtElapsedTime / lookAtTargetTime));
                lookAtElapsedTime += Time.unscaledDeltaTime;
            }
            else
            {
                lookAtCurrentPos = lookAtTargetPos;
            }
            cameraPivot.position = new Vector3(lookAtCurrentPos.x, glider.transform.position.y + lookAtCurrentPos.y, glider.transform.position.z + lookAtCurrentPos.z);
            // The item pivot sits 60 units ahead of the glider on z.
            itemPivot.position = new Vector3(glider.transform.position.x, glider.transform.position.y, glider.transform.position.z + 60f);
            gliderCollider.position = new Vector3(glider.transform.position.x, glider.transform.position.y, glider.transform.position.z);
            windPivot.position = new Vector3(glider.transform.position.x, glider.transform.position.y, glider.transform.position.z);
            effectPivot.position = new Vector3(glider.transform.position.x, glider.transform.position.y, glider.transform.position.z);
            // During takeoff the altitude pivot hangs 5 units below the glider instead of 2.5.
            if (glider.flyState != GameConsts.FLY_STATE.TAKEOFF)
            {
                altitudePivot.position = new Vector3(glider.transform.position.x, glider.transform.position.y - 2.5f, glider.transform.position.z);
            }
            else
            {
                altitudePivot.position = new Vector3(glider.transform.position.x, glider.transform.position.y - 5f, glider.transform.position.z);
            }
        }
    }

    /// <summary>
    /// Restarts the easing from wherever the current offset is now, not from the previous target.
    /// </summary>
    public void SetLookAtPosition(Vector3 pos, float seconds)
    {
        lookAtTargetPos = pos;
        lookAtElapsedTime = 0f;
        lookAtTargetTime = seconds;
    }

    /// <summary>
    /// Zeroing both times makes Update snap to and hold a zero offset.
    /// </summary>
    public void ResetLookAtPosition()
    {
        lookAtCurrentPos = Vector3.zero;
        lookAtTargetPos = Vector3.zero;
        lookAtElapsedTime = 0f;
        lookAtTargetTime = 0f;
    }

    public void Init()
    {
        glider.Init();
        gliderAnimator.Init();

        for (var i = 0; i < GameConsts.Glider_TotalCount; i++)
        {
            // Each holder is parented to the animator's transform and named by a two-digit index;
            // index 3 gives Glider_03 and loads Prefabs/Glider/glider_03.
            GameObject modelHolder = Instantiate(gliderModelBasePrefab, gliderAnimator.transform);
            modelHolder.name = "Glider_" + i.ToString("00");
            modelHolder.transform.localPosition = Vector3.zero;
            modelHolder.transform.localRotation = Quaternion.identity;
            modelHolder.transform.localScale = Vector3.one;
            GliderModelBase gliderModelBase = modelHolder.GetComponent<GliderModelBase>();

            GameObject character = (GameObject)Instantiate(Resources.Load("Prefabs/Glider/glider_" + i.ToString("00"), typeof(GameObject)));
            character.transform.parent = modelHolder.transform;
            character.transform.localPosition = Vector3.zero;
            // The loaded model is turned 90 degrees about y inside its holder.
            character.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            character.transform.localScale = Vector3.one;

            // Only the first holder stays active after setup; SetGlider picks the shown one later.
            if (i > 0)
            {
                modelHolder.SetActive(false);
            }

            var trailContainer = gliderModelBase.trail.transform;
            GameObject gliderTrailPrefab = Resources.Load("Prefabs/Glider/GliderTrail", typeof(GameObject)) as GameObject;
            for (var j = 0; j < 2; j++)
            {
                // Up to two trail pairs per glider; a zero vector in trailPos means no pair for
                // that slot. The left emitter mirrors the right one across x, so (1.2, 0, -0.5)
                // gives (-1.2, 0, -0.5).
                if (GameConsts.trailPos[i, j] != Vector3.zero)
                {
                    GameObject trailObject = Instantiate(gliderTrailPrefab);
                    trailObject.transform.parent = trailContainer;
                    trailObject.transform.localPosition = Vector3.zero;
                    trailObject.transform.localRotation = Quaternion.identity;
                    trailObject.transform.localScale = Vector3.one;
                    GliderTrail gliderTrail = trailObject.GetComponent<GliderTrail>();
                    gliderTrail.right.transform.localPosition = new Vector3(GameConsts.trailPos[i, j].x, GameConsts.trailPos[i, j].y, GameConsts.trailPos[i, j].z);
                    gliderTrail.right.transform.localRotation = Quaternion.identity;
                    gliderTrail.right.transform.localScale = Vector3.one;
                    gliderTrail.left.transform.localPosition = new Vector3(-GameConsts.trailPos[i, j].x, GameConsts.trailPos[i, j].y, GameConsts.trailPos[i, j].z);
                    gliderTrail.left.transform.localRotation = Quaternion.identity;
                    gliderTrail.left.transform.localScale = Vector3.one;
                    gliderTrail.SetShader(false);
                }
            }

            // Inactive trails are included because the trail container was hidden when the
            // holder's Awake ran.
            gliderModelBase.gliderTrail = gliderModelBase.trail.GetComponentsInChildren<GliderTrail>(true);
        }
        gliderModelBases = GetComponentsInChildren<GliderModelBase>(true);
        Show(false);

        // Starting camera pivot position before Update takes over.
        cameraPivot.position = new Vector3(0, 0, 2);
    }

    /// <summary>
    /// Hides every model, then shows the one stored in the save data; glider_idx must be a valid
    /// index into gliderModelBases.
    /// </summary>
    public void Reset()
    {
        for (var i = 0; i < gliderModelBases.Length; i++)
        {
            gliderModelBases[i].gameObject.SetActive(false);
        }

        SetGlider(Singleton<WindIsComing>.Instance.Data.Save.glider_idx);

        if (glider != null)
        {
            glider.Reset();
        }
    }

    public void PositionInit()
    {
        glider.PositionInit();

        gliderModelBase.ClearTrail(false);
    }

    /// <summary>
    /// Returns whatever the glider's own PositionReset returns, after clearing the current model's
    /// trails.
    /// </summary>
    public float PositionReset()
    {
        var pos = glider.PositionReset();

        gliderModelBase.ClearTrail(false);
        return pos;
    }

    /// <summary>
    /// Waits the given seconds of unscaled time, checked at the end of each frame, then shows the
    /// current model's trail container.
    /// </summary>
    IEnumerator CoTrailOn(float seconds)
    {
        while (seconds > 0f)
        {
            seconds -= Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        gliderModelBase.trail.SetActive(true);
    }

    /// <summary>
    /// Only toggles the glider object; the model holders keep their state.
    /// </summary>
    public void Show(bool show)
    {
        if (glider != null)
        {
            glider.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// gliderModelBase follows the selection, so calls such as TakeOff and Landing act on the
    /// chosen model only.
    /// </summary>
    public void SetGlider(int idx)
    {
        for (var i = 0; i < gliderModelBases.Length; i++)
        {
            gliderModelBases[i].gameObject.SetActive(false);
        }
        gliderModelBases[idx].gameObject.SetActive(true);
        gliderModelBase = gliderModelBases[idx];
    }

    /// <summary>
    /// Unlike TakeOff and Landing, this toggles the trail container of every model, hidden ones
    /// included.
    /// </summary>
    public void SetTrail(bool show)
    {
        for (var i = 0; i < gliderModelBases.Length; i++)
        {
            gliderModelBases[i].SetTrail(show);
        }
    }

    public void Title()
    {
        glider.Title();
        // Integer Random.Range excludes the upper bound, so title animation variants are 0 to 2.
        gliderAnimator.Title(Random.Range(0, 3));

        SetLookAtPosition(new Vector3(0f, -1f, 0f), 1f);
    }

    public void Idle()
    {
        Debug.LogError("Idle");
        Show(true);
        SetTrail(false);
        glider.Idle();
        gliderAnimator.Idle(0);
    }

    public void TakeOff()
    {
        glider.TakeOff();
        gliderAnimator.TakeOff(0);
        gliderModelBase.SetTrail(true);

        // Eases the camera offset to 4 units lower over 5 seconds.
        Singleton<WindIsComing>.Instance.Scene.Glider.SetLookAtPosition(new Vector3(0, -4, 0), 5);
    }

    public void Fly(bool first)
    {
        SetTrail(true);
        glider.Fly(first);
        // Fly picks among four variants, 0 to 3.
        gliderAnimator.Fly(UnityEngine.Random.Range(0, 4));

        Singleton<WindIsComing>.Instance.Scene.Glider.SetLookAtPosition(new Vector3(0f, 0f, 1.5f), 3f);
    }

    public void Wind(GameConsts.WIND_STATE wind)
    {
        // Wind ratings are ignored unless the glider is in the FLY state; values not listed in the
        // switch do nothing.
        if (glider.flyState != GameConsts.FLY_STATE.FLY)
        {
            return;
        }

        var idx = Random.Range(0, 3);
        switch (wind)
        {
            case GameConsts.WIND_STATE.PERFECT_COMBO:
                {
                    glider.PerfectCombo();
                    gliderAnimator.PerfectCombo(idx);
                    break;
                }
            case GameConsts.WIND_STATE.PERFECT:
                {
                    glider.Perfect();
                    gliderAnimator.Perfect(idx);
                    break;
                }
            case GameConsts.WIND_STATE.EXCELLENT:
                {
                    glider.Excellent();
                    gliderAnimator.Excellent(idx);
                    break;
                }
            case GameConsts.WIND_STATE.GREAT:
                {
                    glider.Great();
                    gliderAnimator.Great(idx);
                    break;
                }
            case GameConsts.WIND_STATE.GOOD:
                {
                    glider.Good();
                    gliderAnimator.Good(idx);
                    break;
                }
            case GameConsts.WIND_STATE.NICE:
                {
                    glider.Nice();
                    gliderAnimator.Nice(idx);
                    break;
                }
            case GameConsts.WIND_STATE.MISS:
                {
                    glider.Miss();
                    // A miss always plays variant 0, while the other ratings use the random index.
                    gliderAnimator.Miss(0);
                    break;
                }
        }
    }

    public void Landing()
    {
        glider.Landing();
        gliderAnimator.Landing(0);
        gliderModelBase.SetTrail(false);

        Singleton<WindIsComing>.Instance.Scene.Glider.SetLookAtPosition(new Vector3(0f, 2f, 0f), 5f);
    }

    public void Arrive()
    {
        glider.Arrive();
        gliderAnimator.Arrive(0);

        Singleton<WindIsComing>.Instance.Scene.Glider.SetLookAtPosition(new Vector3(0, -3.5f, 0), 5);
    }
}
