/*
 * Plays the glider's animation states and turns the animator's root motion plus coroutine-driven
 * movement into the position of the shared glider object. Public state methods (Idle, TakeOff,
 * Fly, Perfect and the other grades, Miss, Landing) centre the glider, rebind the Animator, play a
 * named clip and record aniState. The *AnimationStart, *AnimationEnd and *AnimationFinish methods
 * set aniEventState and the glider's flyState. Coroutines started from them move the glider per
 * fixed step and poll aniEventState to know when to hand control back to the scene. Init must be
 * called before any state method, because it fetches the Animator.
 */
using UnityEngine;
using System;
using System.Collections;

public class GliderAnimator : MonoBehaviour {
  private Animator animator;
  /// <summary>
  /// Recorded by every state method and read by CoWind to pick the climb distance, and by the wind
  /// and move code to treat MISS differently.
  /// </summary>
  public GameConsts.ANI_STATE aniState;
  /// <summary>
  /// Written by the event methods; CoWind and CoLanding wait until it becomes FINISH.
  /// </summary>
  public GameConsts.ANI_EVENT_STATE aniEventState;

  // for check and debug
  public string clipName;
  public float fieldOfView;
  /// <summary>
  /// When set, the next FlyAnimationFinish plays one randomly chosen idle variant and clears the
  /// flag.
  /// </summary>
  public bool change;

  /// <summary>
  /// Awake
  /// </summary>
  void Awake() {

  }

  /// <summary>
  /// Start
  /// </summary>
  void Start() {

  }

  /// <summary>
  /// Update
  /// </summary>
  void Update() {
  }

  /// <summary>
  /// LateUpdate
  /// </summary>
  void LateUpdate() {

  }

  /// <summary>
  /// FixedUpdate
  /// </summary>
  void FixedUpdate() {
  }

  /// <summary>
  /// Init
  /// </summary>
  public void Init() {
    animator = GetComponent<Animator>();
    // Starting in the idle state also resets the glider's x position and rotation.
    Idle(0);
  }

  /// <summary>
  /// TransformReset
  /// </summary>
  private void TransformReset() {
    GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
    // Only x is zeroed; height and forward progress are kept, and rotation is levelled, so each
    // new clip's root motion starts from a centred, level pose.
    glider.transform.position = new Vector3(0f, glider.transform.position.y, glider.transform.position.z);
    glider.transform.rotation = Quaternion.identity;
  }

  /// <summary>
  /// OnAnimatorMove
  /// </summary>
  void OnAnimatorMove() {
    // Because this callback is implemented, Unity does not apply root motion by itself; the deltas
    // are added to the glider object instead, which can be a different object from this one.
    if (animator) {
      GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
      glider.transform.position += animator.deltaPosition;
      glider.transform.rotation *= animator.deltaRotation;
      // In WIND the height is clamped at ground level, and during a MISS, touching the ground
      // starts the landing.
      if (glider.flyState == GameConsts.FLY_STATE.WIND) {
        if (glider.transform.position.y <= 0f) {
          glider.transform.position = new Vector3(glider.transform.position.x, 0f, glider.transform.position.z);
        }

        if (aniState == GameConsts.ANI_STATE.MISS) {
          if (glider.transform.position.y <= 0f) {
            glider.transform.position = new Vector3(glider.transform.position.x, 0f, glider.transform.position.z);
            // The stop flag makes Landing run only once, even though the ground is touched on many
            // frames.
            if (WindIsComing.Instance.Scene.Glider.glider.stop == false) {
              WindIsComing.Instance.Scene.Glider.glider.stop = true;
              WindIsComing.Instance.Scene.Landing();
            }
          }
        }

      } else if (glider.flyState == GameConsts.FLY_STATE.FLY) {
        // A normal flight that sinks to the ground is clamped and landed the same way, once.
        if (glider.transform.position.y <= 0f) {
          glider.transform.position = new Vector3(glider.transform.position.x, 0f, glider.transform.position.z);
          if (WindIsComing.Instance.Scene.Glider.glider.stop == false) {
            WindIsComing.Instance.Scene.Glider.glider.stop = true;
            WindIsComing.Instance.Scene.Landing();
          }
        }
      } else if (glider.flyState == GameConsts.FLY_STATE.LANDING) {
        // While landing, the glider is held on the ground whatever vertical motion the clip
        // carries.
        glider.transform.position = new Vector3(glider.transform.position.x, 0f, glider.transform.position.z);
      }
    }
  }

  /// <summary>
  /// CurrentAni
  /// </summary>
  /// <returns></returns>
  private string CurrentAni() {
    return string.Empty;
  }

  /// <summary>
  /// NextAni
  /// </summary>
  /// <returns></returns>
  private string NextAni() {
    return string.Empty;
  }

  /// <summary>
  /// Title
  /// </summary>
  /// <param name="idx"></param>
  public void Title(int idx) {
    // Stopping coroutines ends any take-off, wind or landing movement still running before the
    // title pose plays.
    StopAllCoroutines();
    aniState = GameConsts.ANI_STATE.IDLE;
    animator.Rebind();
    // For idx outside 0 to 2 the animator is still rebound, but no clip is played.
    if (idx == 0) {
      animator.Play("0_idle1");
    } else if (idx == 1) {
      animator.Play("0_idle2");
    } else if (idx == 2) {
      animator.Play("0_idle3");
    }
  }

  /// <summary>
  /// Idle
  /// </summary>
  /// <param name="idx"></param>
  public void Idle(int idx) {
    aniState = GameConsts.ANI_STATE.IDLE;
    TransformReset();
    animator.Rebind();
    animator.Play("0_idle");
  }

  /// <summary>
  /// TakeOff
  /// </summary>
  /// <param name="idx"></param>
  public void TakeOff(int idx) {
    aniState = GameConsts.ANI_STATE.TAKEOFF;
    TransformReset();
    animator.Rebind();
    animator.Play("8_takeoff");
  }

  /// <summary>
  /// Fly
  /// </summary>
  /// <param name="idx"></param>
  public void Fly(int idx) {
    TransformReset();
    animator.Rebind();
    // Any idx other than 0, 1 or 2, including negative values, falls through to the fourth
    // variant.
    if (idx == 0) {
      aniState = GameConsts.ANI_STATE.FLY1;
      animator.Play("0_idle1");
    } else if (idx == 1) {
      aniState = GameConsts.ANI_STATE.FLY2;
      animator.Play("0_idle2");
    } else if (idx == 2) {
      aniState = GameConsts.ANI_STATE.FLY3;
      animator.Play("0_idle3");
    } else {
      aniState = GameConsts.ANI_STATE.FLY4;
      animator.Play("0_idle4");
    }
  }

  /// <summary>
  /// PerfectCombo
  /// </summary>
  /// <param name="idx"></param>
  public void PerfectCombo(int idx) {
    TransformReset();
    animator.Rebind();
    aniState = GameConsts.ANI_STATE.PERFECT_COMOB;
    animator.Play("1_perfect_combo");
  }

  /// <summary>
  /// Perfect
  /// </summary>
  /// <param name="idx"></param>
  public void Perfect(int idx) {
    TransformReset();
    animator.Rebind();
    // Perfect, Excellent, Great, Good and Nice all share this pattern: idx 0 and 1 choose the
    // first two clips and every other value picks the third.
    if (idx == 0) {
      aniState = GameConsts.ANI_STATE.PERFECT1;
      animator.Play("1_perfect");
    } else if (idx == 1) {
      aniState = GameConsts.ANI_STATE.PERFECT2;
      animator.Play("1_perfect2");
    } else {
      aniState = GameConsts.ANI_STATE.PERFECT3;
      animator.Play("1_perfect3");
    }
  }

  /// <summary>
  /// Excellent
  /// </summary>
  /// <param name="idx"></param>
  public void Excellent(int idx) {
    TransformReset();
    animator.Rebind();
    if (idx == 0) {
      aniState = GameConsts.ANI_STATE.EXCELLENT1;
      animator.Play("2_excellent");
    } else if (idx == 1) {
      aniState = GameConsts.ANI_STATE.EXCELLENT2;
      animator.Play("2_excellent2");
    } else {
      aniState = GameConsts.ANI_STATE.EXCELLENT3;
      animator.Play("2_excellent3");
    }
  }

  /// <summary>
  /// Great
  /// </summary>
  /// <param name="idx"></param>
  public void Great(int idx) {
    TransformReset();
    animator.Rebind();
    if (idx == 0) {
      aniState = GameConsts.ANI_STATE.GREAT1;
      animator.Play("3_great");
    } else if (idx == 1) {
      aniState = GameConsts.ANI_STATE.GREAT2;
      animator.Play("3_great2");
    } else {
      aniState = GameConsts.ANI_STATE.GREAT3;
      animator.Play("3_great3");
    }
  }

  /// <summary>
  /// Good
  /// </summary>
  /// <param name="idx"></param>
  public void Good(int idx) {
    TransformReset();
    animator.Rebind();
    if (idx == 0) {
      aniState = GameConsts.ANI_STATE.GOOD1;
      animator.Play("4_good");
    } else if (idx == 1) {
      aniState = GameConsts.ANI_STATE.GOOD2;
      animator.Play("4_good2");
    } else {
      aniState = GameConsts.ANI_STATE.GOOD3;
      animator.Play("4_good3");
    }
  }

  /// <summary>
  /// Nice
  /// </summary>
  /// <param name="idx"></param>
  public void Nice(int idx) {
    TransformReset();
    animator.Rebind();
    if (idx == 0) {
      aniState = GameConsts.ANI_STATE.NICE1;
      animator.Play("5_nice");
    } else if (idx == 1) {
      aniState = GameConsts.ANI_STATE.NICE2;
      animator.Play("5_nice2");
    } else {
      aniState = GameConsts.ANI_STATE.NICE3;
      animator.Play("5_nice3");
    }
  }

  /// <summary>
  /// Miss
  /// </summary>
  /// <param name="idx"></param>
  public void Miss(int idx) {
    TransformReset();
    animator.Rebind();
    aniState = GameConsts.ANI_STATE.MISS;
    animator.Play("6_miss");
  }

  /// <summary>
  /// Landing
  /// </summary>
  /// <param name="idx"></param>
  public void Landing(int idx) {
    TransformReset();
    animator.Rebind();
    aniState = GameConsts.ANI_STATE.LANDING;
    animator.Play("7_landing");
  }

  /// <summary>
  /// Arrive
  /// </summary>
  /// <param name="idx"></param>
  public void Arrive(int idx) {
    // Only the state changes here; no clip is played and the transform is not reset.
    aniState = GameConsts.ANI_STATE.ARRIVE;
  }

  /// <summary>
  /// IdleAnimationStart
  /// </summary>
  public void IdleAnimationStart() {
    aniEventState = GameConsts.ANI_EVENT_STATE.START;
    // Entering idle clears any flight state set by earlier events.
    WindIsComing.Instance.Scene.Glider.glider.flyState = GameConsts.FLY_STATE.IDLE;
    clipName = CurrentAni();
  }
  /// <summary>
  /// IdleAnimationEnd
  /// </summary>
  public void IdleAnimationEnd() {
    aniEventState = GameConsts.ANI_EVENT_STATE.END;

    WindIsComing.Instance.Scene.Glider.glider.PositionModify();

    clipName = CurrentAni();
  }
  /// <summary>
  /// IdleAnimationFinish
  /// </summary>
  public void IdleAnimationFinish() {
    aniEventState = GameConsts.ANI_EVENT_STATE.FINISH;
    clipName = CurrentAni();
  }

  /// <summary>
  /// TakeOffAnimationStart
  /// </summary>
  public void TakeOffAnimationStart() {
    aniEventState = GameConsts.ANI_EVENT_STATE.START;

    GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
    // Forces are paused so that CoTakeOff alone moves the glider during the climb.
    glider.PauseForce();
    glider.flyState = GameConsts.FLY_STATE.TAKEOFF;
    glider.PositionModify();

    // Coroutine
    StartCoroutine(CoTakeOff());
  }
  /// <summary>
  /// TakeOffAnimationEnd
  /// </summary>
  public void TakeOffAnimationEnd() {
    aniEventState = GameConsts.ANI_EVENT_STATE.END;
    clipName = CurrentAni();
  }
  /// <summary>
  /// TakeOffAnimationFinish
  /// </summary>
  public void TakeOffAnimationFinish() {
    aniEventState = GameConsts.ANI_EVENT_STATE.FINISH;
    clipName = CurrentAni();
  }
  /// <summary>
  /// CoTakeOff
  /// </summary>
  /// <returns></returns>
  private IEnumerator CoTakeOff() {
    WindIsComing.Instance.Scene.Ground.Show(false);
    WindIsComing.Instance.Scene.Cloud.Show(false);
    WindIsComing.Instance.Scene.Effect.ShowGliderDummy(false);
    WindIsComing.Instance.Scene.light.SetActive(false);

    GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
    // Forward distance per fixed step comes from Data.GetSpeed.
    float z = WindIsComing.Instance.Data.GetSpeed();
    float speed = 0.45454547f;
    // The glider climbs 0.45454547 units per fixed step, for example about 4.55 units after ten
    // steps, until it reaches the take-off height.
    while (glider.transform.position.y < GameConsts.Glider_DefaultTakeOffPosition) {
      glider.transform.position += new Vector3(0f, speed, z);
      yield return new WaitForFixedUpdate();
    }
    // The last step can overshoot, so the height is snapped to the exact take-off position before
    // Scene.Fly runs.
    glider.transform.position = new Vector3(glider.transform.position.x, GameConsts.Glider_DefaultTakeOffPosition, glider.transform.position.z);
    WindIsComing.Instance.Scene.Glider.glider.PositionModify();
    WindIsComing.Instance.Scene.Fly();

    StartCoroutine(CoFlyStart());
  }
  private IEnumerator CoFlyStart() {
    // The loop waits for an exact float match of the camera's field of view, so the scenery stays
    // hidden until the camera lands exactly on the default value.
    while (WindIsComing.Instance.Scene.Camera.glierCamera.gliderCamera.fieldOfView != GameConsts.GliderCamera_DefaultFieldView) {
      yield return new WaitForFixedUpdate();
    }

    // This restores everything CoTakeOff hid, in the same order.
    WindIsComing.Instance.Scene.Ground.Show(true);
    WindIsComing.Instance.Scene.Cloud.Show(true);
    WindIsComing.Instance.Scene.Effect.ShowGliderDummy(true);
    WindIsComing.Instance.Scene.light.SetActive(true);
  }

  /// <summary>
  /// FlyAnimationStart
  /// </summary>
  public void FlyAnimationStart() {
    aniEventState = GameConsts.ANI_EVENT_STATE.START;

    WindIsComing.Instance.Scene.Glider.glider.flyState = GameConsts.FLY_STATE.FLY;
    WindIsComing.Instance.Scene.Glider.glider.PositionModify();

    clipName = CurrentAni();
  }
  /// <summary>
  /// FlyAnimationEnd
  /// </summary>
  public void FlyAnimationEnd() {
    aniEventState = GameConsts.ANI_EVENT_STATE.END;
    clipName = CurrentAni();
  }
  /// <summary>
  /// FlyAnimationFinish
  /// </summary>
  public void FlyAnimationFinish() {
    aniEventState = GameConsts.ANI_EVENT_STATE.FINISH;
    WindIsComing.Instance.Scene.Glider.glider.PositionModify();
    clipName = CurrentAni();

    if (change) {
      // Integer Random.Range excludes the upper bound, so idx is 0, 1 or 2 and one of the three
      // branches always plays.
      int idx = UnityEngine.Random.Range(0, 3);
      animator.Rebind();
      if (idx == 0) {
        animator.Play("0_idle1");
      } else if (idx == 1) {
        animator.Play("0_idle2");
      } else if (idx == 2) {
        animator.Play("0_idle3");
      }

      change = false;
    }
  }

  /// <summary>
  /// WindAnimationStart
  /// </summary>
  public void WindAnimationStart() {
    clipName = CurrentAni();
    aniEventState = GameConsts.ANI_EVENT_STATE.START;

    GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
    glider.PauseForce();
    glider.flyState = GameConsts.FLY_STATE.WIND;
    glider.PositionModify();

    // On a MISS the look-at target is left unchanged.
    if (aniState != GameConsts.ANI_STATE.MISS) {
      WindIsComing.Instance.Scene.Glider.SetLookAtPosition(new Vector3(0f, 0f, -3f), 1f);
    }

    StartCoroutine(CoWind());
  }
  /// <summary>
  /// WindAnimationEnd
  /// </summary>
  public void WindAnimationEnd() {
    clipName = CurrentAni();
    aniEventState = GameConsts.ANI_EVENT_STATE.END;

    GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
    // Forward force resumes here, after being paused in WindAnimationStart.
    glider.ForwardForce();
    glider.flyState = GameConsts.FLY_STATE.WIND_END;

    if (aniState != GameConsts.ANI_STATE.MISS) {
      WindIsComing.Instance.Scene.Glider.SetLookAtPosition(new Vector3(0f, 0f, 1.5f), 3f);
    }
  }
  /// <summary>
  /// WinAnimationFinsh
  /// </summary>
  public void WinAnimationFinsh() {
    clipName = CurrentAni();
    aniEventState = GameConsts.ANI_EVENT_STATE.FINISH;

    // Sets FINISH, which ends CoWind's cruise loop.
    WindIsComing.Instance.Scene.Glider.glider.PositionModify();
  }
  /// <summary>
  /// CoWind
  /// </summary>
  /// <returns></returns>
  private IEnumerator CoWind() {
    GliderBase glider = WindIsComing.Instance.Scene.Glider.glider;
    float speed = 0.2f;
    // Extra forward distance per step is Data.GetSpeed times 0.1; for example a speed of 10 gives
    // z = 1, so the glider moves 1.2 units forward per fixed step.
    float z = WindIsComing.Instance.Data.GetSpeed() * speed * 0.5f;
    float y = 0f;
	// y is a climb budget chosen from the grade recorded in aniState; states without a case leave
	// it 0 and skip the climb.
	switch (aniState) {
	case GameConsts.ANI_STATE.PERFECT_COMOB:
          y = GameConsts.Wind_PerfectComboDistance;
          break;
	case GameConsts.ANI_STATE.PERFECT1:
	case GameConsts.ANI_STATE.PERFECT2:
	case GameConsts.ANI_STATE.PERFECT3:
          y = GameConsts.Wind_PerfectDistance;
          break;
	case GameConsts.ANI_STATE.EXCELLENT1:
	case GameConsts.ANI_STATE.EXCELLENT2:
	case GameConsts.ANI_STATE.EXCELLENT3:
          y = GameConsts.Wind_ExcellentDistance;
          break;
	case GameConsts.ANI_STATE.GREAT1:
	case GameConsts.ANI_STATE.GREAT2:
	case GameConsts.ANI_STATE.GREAT3:
          y = GameConsts.Wind_GreatDistance;
          break;
	case GameConsts.ANI_STATE.GOOD1:
	case GameConsts.ANI_STATE.GOOD2:
	case GameConsts.ANI_STATE.GOOD3:
          y = GameConsts.Wind_GoodDistance;
          break;
	case GameConsts.ANI_STATE.NICE1:
	case GameConsts.ANI_STATE.NICE2:
	case GameConsts.ANI_STATE.NICE3:
          y = GameConsts.Wind_NiceDistance;
          break;
	case GameConsts.ANI_STATE.MISS:
          y = GameConsts.Wind_MissDistance;
          // A miss gets no speed bonus, so the glider only moves 0.2 forward per step.
          z = 0f;
          break;
	default:
	  break;
	}

	// Each fixed step spends 0.2 of the budget; the glider rises 0.2 per step, or sinks 0.2 on a
	// MISS. For example a budget of 2 lasts ten steps.
	while (y > 0f) {
	  if (aniState != GameConsts.ANI_STATE.MISS) {
		glider.transform.position += new Vector3(0f, speed, speed + z);
	  } else {
		glider.transform.position += new Vector3(0f, -speed, speed + z);
	  }
      y -= speed;

      yield return new WaitForFixedUpdate();
    }

    // After the climb the glider only moves forward until the wind clip reports FINISH.
    while (aniEventState != GameConsts.ANI_EVENT_STATE.FINISH) {
      glider.transform.position += new Vector3(0f, 0f, speed + z);
      yield return new WaitForFixedUpdate();
    }

    // Wind UI
    WindIsComing.Instance.Scene.Game.playUI.SetPlayWind(false, 0f, Color.white, 0f);
    // Flight resumes only if no landing has set the stop flag meanwhile.
    if (WindIsComing.Instance.Scene.Glider.glider.stop == false) {
      WindIsComing.Instance.Scene.Glider.Fly(false);
    }
    WindIsComing.Instance.Scene.Wind.Reset();
    // Tracked effects are destroyed once the wind sequence is over.
    WindIsComing.Instance.Scene.Effect.Reset();
  }

  /// <summary>
  /// LandingAnimationStart
  /// </summary>
  public void LandingAnimationStart() {
    aniEventState = GameConsts.ANI_EVENT_STATE.START;

    WindIsComing.Instance.Scene.Glider.glider.flyState = GameConsts.FLY_STATE.LANDING;

    clipName = CurrentAni();

    StartCoroutine(CoLanding());
  }
  /// <summary>
  /// CoLanding
  /// </summary>
  /// <returns></returns>
  private IEnumerator CoLanding() {
    // Starts from the glider's current forward speed.
    float speed = WindIsComing.Instance.Scene.Glider.glider.GetSpeed().z;
    // Speed drops by 0.05 each fixed step; for example 0.5 lasts ten steps and covers 0.5 + 0.45 +
    // … + 0.05 = 2.75 units.
    while (speed > 0f) {
      WindIsComing.Instance.Scene.Glider.glider.transform.position += new Vector3(0f, 0f, speed);
      speed -= 0.05f;
      yield return new WaitForFixedUpdate();
    }

    // Wait
    while (aniEventState != GameConsts.ANI_EVENT_STATE.FINISH) {
      // The scene's Arrive runs only after LandingAnimationFinish sets FINISH, even if the glider
      // has already stopped.
      yield return new WaitForFixedUpdate();
    }

    // Arrive
    WindIsComing.Instance.Scene.Arrive();
  }
  /// <summary>
  /// LandingAnimationEnd
  /// </summary>
  public void LandingAnimationEnd() {
    aniEventState = GameConsts.ANI_EVENT_STATE.END;
    clipName = CurrentAni();
  }
  /// <summary>
  /// LandingAnimationFinish
  /// </summary>
  public void LandingAnimationFinish() {
    aniEventState = GameConsts.ANI_EVENT_STATE.FINISH;
  }

  /// <summary>
  /// Move Over Speed
  /// </summary>
  /// <param name="objectToMove"></param>
  /// <param name="end"></param>
  /// <param name="speed"></param>
  /// <returns></returns>
  public IEnumerator MoveOverSpeed(GameObject objectToMove, Vector3 end, float speed) {
    // speed should be 1 unit per second
    while (objectToMove.transform.position != end) {
      // Stops exactly at end because MoveTowards never overshoots.
      objectToMove.transform.position = Vector3.MoveTowards(objectToMove.transform.position, end, speed * Time.unscaledDeltaTime);
      // Unscaled time keeps the movement going while timeScale is zero.
      yield return new WaitForEndOfFrame();
    }
  }

  /// <summary>
  /// Move Over Seconds
  /// </summary>
  /// <param name="objectToMove"></param>
  /// <param name="end"></param>
  /// <param name="seconds"></param>
  /// <returns></returns>
  public IEnumerator MoveOverSeconds(GameObject objectToMove, Vector3 end, float seconds) {
    float elapsedTime = 0f;
    Vector3 startingPos = objectToMove.transform.position;
    // With seconds at or below zero the loop is skipped and the object jumps straight to end.
    while (elapsedTime < seconds) {
      // The lerp fraction is elapsed over total time; with 2 seconds, after 0.5 seconds the object
      // is a quarter of the way.
      objectToMove.transform.position = Vector3.Lerp(startingPos, end, (elapsedTime / seconds));
      elapsedTime += Time.unscaledDeltaTime;
      yield return new WaitForEndOfFrame();
    }
    // The last frame's fraction stays below 1, so the final position is set exactly.
    objectToMove.transform.position = end;
  }
}
