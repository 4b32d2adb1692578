/*
 * Camera rig that follows the glider. Each LateUpdate places this component's own transform on the
 * glider's camera pivot and aims the child camera. The child camera's local position eases toward
 * the target given by SetCameraPosition. TakeOff, Fly, Landing and Arrive restore the clip planes
 * and child rotation, then start a 5-second move to a state-specific offset. In the game state,
 * PlayUpdate maps the glider animator's aniState to a field-of-view multiplier applied to the
 * animator's fieldOfView. The singleton's scene glider, pivot and animator must exist before the
 * first LateUpdate.
 */
using UnityEngine;

public class GliderCamera : MonoBehaviour
{
	public Camera gliderCamera = null;

    public enum GLIDERCAMERA_TYPE
    {
        TITLE = 0,
        GAME,
    }

    float defaultSpeed = 2f;
    float defaultPositionRate;

	[HideInInspector] public bool lookAt = false;
    [HideInInspector] public float speed;
    [HideInInspector] public float positionRate;
    [HideInInspector] public float fieldOfViewRate = GameConsts.GliderCamera_DefaultFieldOfViewRate;
    [HideInInspector] public Vector3 lookAtAnchorPos = Vector3.zero;
    [HideInInspector] public Vector3 cameraPositionTargetPos;
    /// <summary>
    /// While elapsed is below target, a move is in progress. A target of 0 means the next Update
    /// snaps the camera to the target position.
    /// </summary>
    float cameraPositionElapsedTime = 0f;
    float cameraPositionTargetTime = 0f;
    float target_y = 0f;

    void Awake()
    {
        cameraPositionTargetPos = GameConsts.GliderCamera_InitPosition;
    }

    void Start() 
    {
    
    }

    void Update()
    {
        // Each frame lerps from the current position, not from the start, with a factor that grows
        // toward 1. At 2.5 of 5 seconds the camera covers half of the remaining gap. This
        // front-loads the motion, and the else branch snaps it exactly to the target once time is
        // up. unscaledDeltaTime keeps the move going even when Time.timeScale is 0.
        if (cameraPositionElapsedTime < cameraPositionTargetTime)
        {
            gliderCamera.transform.localPosition = Vector3.Lerp(gliderCamera.transform.localPosition,
                                                                cameraPositionTargetPos,
                                                                Mathf.Clamp01(cameraPositionElapsedTime / cameraPositionTargetTime));
            cameraPositionElapsedTime += Time.unscaledDeltaTime;
        }
        else 
        {
            gliderCamera.transform.localPosition = cameraPositionTargetPos;
        }
    }

    void LateUpdate()
    {
        // Runs after the glider has moved this frame. In any state other than TITLE or GAME the
        // rig is left where it is.
        if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.TITLE) 
        {
            TitleUpdate();    
        }
        else if (Singleton<WindIsComing>.Instance.state == GameConsts.STATE.GAME) 
        {
            GameUpdate();
        }
    }

    void FixedUpdate() 
    {
        
    }

    public void Init()
    {
        Reset();
    }

    /// <summary>
    /// A seconds value of 0 makes the next Update snap straight to pos.
    /// </summary>
    public void SetCameraPosition(Vector3 pos, float seconds)
    {
        cameraPositionTargetPos = pos;
        cameraPositionElapsedTime = 0f;
        cameraPositionTargetTime = seconds;
    }

    /// <summary>
    /// Snaps the camera immediately and also restores the default field of view and clip planes,
    /// which SetCameraPosition alone does not touch.
    /// </summary>
    public void ResetCameraPosition()
    {
        cameraPositionTargetPos = GameConsts.GliderCamera_InitPosition;
        cameraPositionElapsedTime = 0f;
        cameraPositionTargetTime = 0f;

        gliderCamera.fieldOfView = GameConsts.GliderCamera_DefaultFieldView;
        gliderCamera.nearClipPlane = GameConsts.GliderCamera_DefaultNearClipPlane;
        gliderCamera.farClipPlane = GameConsts.GliderCamera_DefaultFarClipPlane;

        gliderCamera.transform.localPosition = GameConsts.GliderCamera_InitPosition; 
    }

    public void ResetRotation()
    {
		gliderCamera.transform.localRotation = Quaternion.identity;
    }

    public void LoginReset()
    {
        // A zero duration means the move lands on the next Update, not during this call.
        SetCameraPosition(GameConsts.GliderCamera_InitPosition, 0f);
    }

    public void TitleReset()
    {
        SetCameraPosition(GameConsts.GliderCamera_TitlePosition, 0f);
    }

    public void Reset()
    {
		speed = defaultSpeed;
		positionRate = defaultPositionRate;
		fieldOfViewRate = GameConsts.GliderCamera_DefaultFieldOfViewRate;

		// The world assignments are overridden by the local ones, so the rig starts at the
		// glider's default local position.
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		transform.localPosition = GameConsts.Glider_DefaultPosition;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		gliderCamera.transform.localScale = Vector3.one;

		ResetCameraPosition();
    }

    public void TakeOff()
    {
        // Follows only the glider's z; x and y are pinned to 0.
        transform.position = new Vector3(0, 0, Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z);
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;

        gliderCamera.nearClipPlane = GameConsts.GliderCamera_DefaultNearClipPlane;
        gliderCamera.farClipPlane = GameConsts.GliderCamera_DefaultFarClipPlane;

		gliderCamera.transform.localRotation = Quaternion.identity;
		gliderCamera.transform.localScale = Vector3.one;

        SetCameraPosition(GameConsts.GliderCamera_TakeoffPosition, 5f);
    }

    public void Fly()
    {
        gliderCamera.nearClipPlane = GameConsts.GliderCamera_DefaultNearClipPlane;
        gliderCamera.farClipPlane = GameConsts.GliderCamera_DefaultFarClipPlane;

        gliderCamera.transform.localRotation = Quaternion.identity;
        gliderCamera.transform.localScale = Vector3.one;

        SetCameraPosition(GameConsts.GliderCamera_GamePosition, 5f);
    }

    public void Landing()
    {
		gliderCamera.nearClipPlane = GameConsts.GliderCamera_DefaultNearClipPlane;
		gliderCamera.farClipPlane = GameConsts.GliderCamera_DefaultFarClipPlane;

		gliderCamera.transform.localRotation = Quaternion.identity;
		gliderCamera.transform.localScale = Vector3.one;

        SetCameraPosition(GameConsts.GliderCamera_LandingPosition, 5f);
    }

    public void Arrive()
    {
		gliderCamera.nearClipPlane = GameConsts.GliderCamera_DefaultNearClipPlane;
		gliderCamera.farClipPlane = GameConsts.GliderCamera_DefaultFarClipPlane;

		gliderCamera.transform.localRotation = Quaternion.identity;
        gliderCamera.transform.localScale = Vector3.one;

		SetCameraPosition(GameConsts.GliderCamera_ArrivePosition, 5f);
    }

    /// <summary>
    /// A damping of 0 snaps to the look rotation plus the degree offset. Any other value slerps by
    /// fixedDeltaTime * damping of the remaining angle on each call.
    /// </summary>
    void SetRotation(Transform target, Vector3 degrees, float damping) 
	{
		Vector3 direction = target.position - transform.position;
		Quaternion lookRotation = Quaternion.LookRotation(direction);

		lookRotation *= Quaternion.Euler(degrees.x, degrees.y, degrees.z);

		if (damping == 0f)
		{
		    transform.rotation = Quaternion.Euler(lookRotation.eulerAngles.x, lookRotation.eulerAngles.y, lookRotation.eulerAngles.z);
		}
		else
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.fixedDeltaTime * damping);
		}
	}

    void TitleUpdate()
    {
		GliderAnimator ani = Singleton<WindIsComing>.Instance.Scene.Glider.gliderAnimator;

		// The title view always uses the default rate, whatever the animator state.
		fieldOfViewRate = GameConsts.GliderCamera_DefaultFieldOfViewRate;
		gliderCamera.fieldOfView = GameConsts.GliderCamera_DefaultFieldView + (ani.fieldOfView * fieldOfViewRate);

        var pivot = Singleton<WindIsComing>.Instance.Scene.Glider.cameraPivot.transform;

        transform.position = pivot.position;
		lookAtAnchorPos = Vector3.zero;
        Util.LookAt(pivot.transform, gliderCamera.transform, lookAtAnchorPos, 3f);
    }

    void TakeOffUpdate()
    {
        var pivot = Singleton<WindIsComing>.Instance.Scene.Glider.cameraPivot.transform;
        transform.position = pivot.transform.position;
        lookAtAnchorPos = Vector3.zero;
		Util.LookAt(pivot.transform, gliderCamera.transform, lookAtAnchorPos, 3f);
    }

	void PlayUpdate() 
	{
        var pivot = Singleton<WindIsComing>.Instance.Scene.Glider.cameraPivot.transform;
		GliderAnimator ani = Singleton<WindIsComing>.Instance.Scene.Glider.gliderAnimator;

        // Resets speed, rate and field-of-view rate every frame, so nothing carries over from the
        // previous animator state.
        speed = defaultSpeed;
        positionRate = defaultPositionRate;
		fieldOfViewRate = GameConsts.GliderCamera_DefaultFieldOfViewRate;

        switch (ani.aniState)
        {
            case GameConsts.ANI_STATE.PERFECT_COMOB:
            {
                fieldOfViewRate = 1.2f;
            }break;
            case GameConsts.ANI_STATE.PERFECT1:
            {
                fieldOfViewRate = 1f;
            }break;
            case GameConsts.ANI_STATE.PERFECT2:
            {
                fieldOfViewRate = 0.8f;
            }break;
            case GameConsts.ANI_STATE.PERFECT3:
            {
                fieldOfViewRate = 1.2f;
            }break;

            case GameConsts.ANI_STATE.EXCELLENT1:
            {
                fieldOfViewRate = 1f;
            }break;
            case GameConsts.ANI_STATE.EXCELLENT2:
            {
                fieldOfViewRate = 0.8f;
            }break;
            case GameConsts.ANI_STATE.EXCELLENT3:
            {
                fieldOfViewRate = 1f;
            }break;

			case GameConsts.ANI_STATE.GREAT1:
			{
				fieldOfViewRate = 0.8f;
			}
			break;
			case GameConsts.ANI_STATE.GREAT2:
			{
				fieldOfViewRate = 1f;
			}
			break;
			case GameConsts.ANI_STATE.GREAT3:
			{
				fieldOfViewRate = 1.5f;
			}
			break;

			case GameConsts.ANI_STATE.GOOD1:
			{
				fieldOfViewRate = 1.0f;
			}
			break;
			case GameConsts.ANI_STATE.GOOD2:
			{
				fieldOfViewRate = 1.2f;
			}
			break;
			case GameConsts.ANI_STATE.GOOD3:
			{
				fieldOfViewRate = 0.8f;
			}
			break;

			case GameConsts.ANI_STATE.NICE1:
			{
				fieldOfViewRate = 1f;
			}
			break;
			case GameConsts.ANI_STATE.NICE2:
			{
				fieldOfViewRate = 1f;
			}
			break;
			case GameConsts.ANI_STATE.NICE3:
			{
				fieldOfViewRate = 1f;
			}
			break;

            case GameConsts.ANI_STATE.MISS:
            {
                fieldOfViewRate = 0.4f;
            }break;

            // Any aniState not listed above, including idle or takeoff states, falls back to the
            // default rate.
            default:
            {
                fieldOfViewRate = GameConsts.GliderCamera_DefaultFieldOfViewRate;
            }break;
        }

		// The field of view is the base value plus the animator's value times the rate. If
		// ani.fieldOfView were 10, MISS (0.4) would add 4 degrees and GREAT3 (1.5) would add 15.
		gliderCamera.fieldOfView = GameConsts.GliderCamera_DefaultFieldView + (ani.fieldOfView * fieldOfViewRate);

		transform.position = pivot.transform.position;
        lookAtAnchorPos = Vector3.zero;
        Util.LookAt(pivot.transform, gliderCamera.transform, lookAtAnchorPos, 0f);
    }

    void GameUpdate()
    {
        PlayUpdate();
    }
}
