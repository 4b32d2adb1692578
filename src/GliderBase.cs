/*
 * Drives the player glider's rigidbody and effect objects as a small state machine. The public
 * state methods (Title, Idle, TakeOff, Fly, Landing, Arrive and the wind-judgement ones from
 * PerfectCombo to Miss) set flyState, toggle the effect objects, bump counters in the singleton's
 * save data and call one of the *Force helpers. Each helper puts the body to sleep, zeroes its
 * velocities, turns gravity and drag off and then applies at most one impulse, so each state sets
 * a constant velocity instead of adding to the old one. FixedUpdate turns the z position into a
 * running distance and pays a bonus every 500 units. Init must run before any force method,
 * because it caches the Rigidbody.
 */
using UnityEngine;

public class GliderBase : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Init; every force method, GetSpeed and SpeedUp dereference it.
    /// </summary>
    Rigidbody rb;
    
    [SerializeField] public BoxCollider collider;
    [SerializeField] public GameObject effectDust = null;
    [SerializeField] public GameObject effectPerfect = null;
    [SerializeField] public GameObject effectExcellent = null;
    
    /// <summary>
    /// Set true by Reset and cleared by Title, Idle, TakeOff and Fly(true).
    /// </summary>
    [HideInInspector] public bool stop = false;
    [HideInInspector] public GameConsts.FLY_STATE flyState = GameConsts.FLY_STATE.IDLE;

    /// <summary>
    /// The velocity the last impulse will produce, worked out as impulse divided by mass, because
    /// rb.velocity only reflects an impulse after the next physics step.
    /// </summary>
    [HideInInspector] public Vector3 currentSpeed = Vector3.zero;
    /// <summary>
    /// Velocity captured by PauseForce and cleared by StopForce; ResumeForce and ForwardForce
    /// rebuild motion from it.
    /// </summary>
    [HideInInspector] public Vector3 preSpeed = Vector3.zero;


    void Awake() 
    {

    }

    void Start() 
    {

    }

	void Update() 
    {

	}

    void FixedUpdate() 
    {
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME)
        {
            // Cast to long, so the fractional part of z is dropped.
            Singleton<WindIsComing>.Instance.Data.Glider.distance = (long)transform.position.z;
            // Each position reset counts as 1000 units: 2 resets with z at 345 give 2345.
            Singleton<WindIsComing>.Instance.Data.Glider.total_distance = Singleton<WindIsComing>.Instance.Data.Glider.positionResetCount * 1000L 
                                                                        + Singleton<WindIsComing>.Instance.Data.Glider.distance;

            // bonusDistance counts the bonuses already paid, so the next threshold is (count + 1)
            // * 500. With a count of 3 the threshold is 2000, so 2345 pays the fourth bonus and
            // moves the threshold to 2500. Only one bonus is paid per physics step, so a jump past
            // several thresholds is paid over the following steps.
            long nextBonusDistance = (Singleton<WindIsComing>.Instance.Data.Glider.bonusDistance + 1) * 500;
            if (Singleton<WindIsComing>.Instance.Data.Glider.total_distance >= nextBonusDistance)
            {
                Singleton<WindIsComing>.Instance.Data.Glider.bonusDistance++;

                Singleton<WindIsComing>.Instance.Data.SaveDia(GameConsts.Bonus_Distance_Dia);
                Singleton<WindIsComing>.Instance.Scene.Common.GetDistanceDia(nextBonusDistance, GameConsts.Bonus_Distance_Dia);
            }
        }
    }

    public void Init()
    {
        rb = GetComponent<Rigidbody>();
        // Gives a unit moment of inertia on every axis instead of the value Unity derives from the
        // colliders.
        rb.inertiaTensor = Vector3.one;
        collider = GetComponent<BoxCollider>();
    }

    public void Reset()
    {
        stop = true;

        // The world assignments are overridden by the local ones after them, so the final pose is
        // the default local position, identity rotation and default scale.
        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localPosition = GameConsts.Glider_DefaultPosition;
        transform.localRotation = Quaternion.identity;
        transform.localScale = GameConsts.Glider_DefaultScale;

        effectDust.SetActive(false);
    }

    public void PositionInit()
    {
        // Only z returns to its default; the current x and y are kept.
        transform.position = new Vector3(transform.position.x, 
                                         transform.position.y, 
                                         GameConsts.Glider_DefaultPosition.z);
        transform.localRotation = Quaternion.identity;
        transform.localScale = GameConsts.Glider_DefaultScale;
    }

    /// <summary>
    /// Returns the z reached before it is pulled back, so the caller can account for the distance
    /// covered. The default z is applied here as a world coordinate.
    /// </summary>
    public float PositionReset()
    {
        float _z = transform.position.z;
        transform.position = new Vector3(transform.position.x,
                                         transform.position.y,
                                         GameConsts.Glider_DefaultPosition.z);
        return _z;
    }

    public void PositionModify() 
    {
        transform.localPosition = new Vector3(0, 
                                              transform.localPosition.y, 
                                              transform.localPosition.z);
    }

    /// <summary>
    /// Clears all motion and then applies force * speed as one impulse. Velocity equals impulse /
    /// mass, so force (0,0,1) with speed 10 on mass 1 gives 10 units per second along z.
    /// </summary>
    public void SetSpeed(Vector3 force, float speed, bool gravity)
    {
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        rb.AddForce(force * speed, ForceMode.Impulse);

        // A zero direction clears the velocity explicitly instead of relying on the zero impulse.
        if (force == Vector3.zero)
        {
            rb.velocity = Vector3.zero;
        }
        
        // The impulse reaches rb.velocity only at the next physics step.
        currentSpeed = force * speed / rb.mass;
    }

    public Vector3 GetSpeed()
    {
        // The live physics velocity, which can differ from currentSpeed until the next physics
        // step.
        return rb.velocity;
    }

    public void SpeedUp()
    {
        currentSpeed = rb.velocity;
    }

    /// <summary>
    /// Halts the body without applying any impulse, so currentSpeed reads zero.
    /// </summary>
    public void TakeOffForce()
    {
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        currentSpeed = rb.velocity;
    }

    public void FlyForce()
    {
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        // With a mass of 1, the impulse below equals the resulting velocity.
        rb.mass = 1f;
        // Gravity is not simulated (useGravity is off). Descent is a constant downward velocity:
        // the default gravity plus the upgrade value from Data. If the two sums were 3 and 20, the
        // velocity would be (0, -3, 20).
        float _gravity = (GameConsts.DefaultGravity + Singleton<WindIsComing>.Instance.Data.GetGravity());
        float _speed = (GameConsts.DefaultSpeed + Singleton<WindIsComing>.Instance.Data.GetSpeed());
        rb.AddForce(new Vector3(0f, 1f * -_gravity, 1.0f * _speed), ForceMode.Impulse);
        
        currentSpeed = new Vector3(0f, 1f * -_gravity, 1.0f * _speed) / rb.mass;
    }

    public void PauseForce()
    {
        // Must be captured before the velocity is zeroed below, or the saved speed would always be
        // zero.
        preSpeed = rb.velocity;
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        rb.AddForce(Vector3.zero, ForceMode.Impulse);
        currentSpeed = rb.velocity;
    }

    public void ResumeForce()
    {
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        // preSpeed is a velocity applied as an impulse, so it restores the same velocity only
        // while the mass is 1, as FlyForce sets it.
        rb.AddForce(preSpeed, ForceMode.Impulse);
        currentSpeed = preSpeed / rb.mass;
    }

    public void ForwardForce()
    {
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        // Restores only the forward part of the saved velocity, dropping any vertical descent.
        rb.AddForce(new Vector3(0f, 0f, preSpeed.z), ForceMode.Impulse);
        currentSpeed = new Vector3(0f, 0f, preSpeed.z) / rb.mass;
    }

    public void StopForce()
    {
        // Also clears preSpeed, so a later ResumeForce or ForwardForce produces no motion.
        preSpeed = rb.velocity = Vector3.zero;

        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        rb.AddForce(Vector3.zero, ForceMode.Impulse);
        currentSpeed = rb.velocity;
    }

    /// <summary>
    /// Leaves the rigidbody's motion untouched and only hides the dust effect and resets the state.
    /// </summary>
    public void Stop()
    {
        Debug.LogError("GliderBase Stop");

        effectDust.SetActive(false);

        flyState = GameConsts.FLY_STATE.IDLE;
    }

    public void Replay()
    {
        // Reset sets stop to true and TakeOff clears it again. Continue below runs the same two
        // steps.
        Reset();
        TakeOff();
    }

    public void Continue()
    {
        Reset();
        TakeOff();
    }

    public void Title()
    {
        flyState = GameConsts.FLY_STATE.IDLE;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(false);

        stop = false;

        // Glides straight along z at the default speed plus the upgrade speed. The resulting
        // velocity depends on whatever mass the body has at that moment.
        SetSpeed(new Vector3(0f, 0f, 1f), GameConsts.DefaultSpeed + Singleton<WindIsComing>.Instance.Data.GetSpeed(), false);
    }

    public void Idle()
    {
        Debug.LogError("Idle flyState:" + flyState.ToString());
        flyState = GameConsts.FLY_STATE.IDLE;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(false);

        stop = false;

        StopForce();

    }

    public void TakeOff()
    {
        flyState = GameConsts.FLY_STATE.TAKEOFF;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(false);

        // Counted and reported on every call, including the calls that come through Replay and
        // Continue.
        Singleton<WindIsComing>.Instance.Data.Save.total_takeoff++;
        Singleton<WindIsComing>.Instance.Social.ReportAchievement(GameConsts.ACHIEVEMENTS.TAKEOFF);

        stop = false;

        TakeOffForce();
    }

    public void Fly(bool first)
    {
        flyState = GameConsts.FLY_STATE.FLY;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(false);

        // The first flight builds a fresh velocity from the current upgrades. Later calls restore
        // the velocity saved by PauseForce, which is zero if StopForce ran after the pause.
        if (first == true)
        {
            stop = false;

            FlyForce();
        }
        else 
        {
            ResumeForce();
        }
    }

    public void Landing()
    {
        flyState = GameConsts.FLY_STATE.LANDING;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(false);

        StopForce();

        // Vibrates only when the player's setting is on and the device reports vibration support.
        if (Singleton<WindIsComing>.Instance.Data.Save.vib && SystemInfo.supportsVibration == true)
        {
            Handheld.Vibrate();   
        }

        effectDust.SetActive(true);
    }

    public void Arrive()
    {
        // effectExcellent is left in whatever state it was in.
        effectDust.SetActive(false);
        effectPerfect.SetActive(false);

        flyState = GameConsts.FLY_STATE.ARRIVE;
    }

    public void PerfectCombo()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(true);
        effectExcellent.SetActive(false);

        Singleton<WindIsComing>.Instance.Data.Save.total_fantastic_combo++;
        Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.PERFECT_COMBO);
    }

    public void Perfect()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(true);
        effectExcellent.SetActive(false);

        // A combo of exactly 1 shows the single PERFECT effect. Any other value, including 0,
        // shows PERFECTx2.
        if (Singleton<WindIsComing>.Instance.Data.Glider.combo == 1)
        {
            Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.PERFECT);
        }
        else 
        {
            Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.PERFECTx2);
        }

        Singleton<WindIsComing>.Instance.Data.Save.total_perfect++;
    }

    public void Excellent()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(false);
        // Excellent, Great, Good and Nice all share the effectExcellent object and differ only in
        // the counter and HUD effect they use.
        effectExcellent.SetActive(true);

        Singleton<WindIsComing>.Instance.Data.Save.total_excellent++;
        Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.EXCELLENT);
    }

    public void Great()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(true);

        Singleton<WindIsComing>.Instance.Data.Save.total_great++;
        Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.GREAT);
    }

    public void Good()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(true);

        Singleton<WindIsComing>.Instance.Data.Save.total_good++;
        Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.GOOD);
    }

    public void Nice()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(true);

        Singleton<WindIsComing>.Instance.Data.Save.total_nice++;
        Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.NICE);
    }

    public void Miss()
    {
        flyState = GameConsts.FLY_STATE.WIND;

        effectPerfect.SetActive(false);
        effectExcellent.SetActive(false);

        Singleton<WindIsComing>.Instance.Data.Save.total_miss++;
        Singleton<WindIsComing>.Instance.Scene.Effect.SetHudEffect(GameConsts.HUD_EFFECT.MISS);
    }
}
