/*
 * Runs a translucent ghost glider that flies along z beside the player's glider. Init must come
 * first: it caches the Rigidbody, places the ghost by its index, builds a random model with
 * mirrored trails under anchor, gives it a forward impulse and starts CoPlay. Each physics step,
 * CoPlay compares the ghost with the player's z. When the ghost leaves the window from 50 behind
 * to 150 ahead, CoPlay calls Reset to respawn it. PauseForce and ResumeForce share preSpeed, so a
 * resume only restores what the last pause saved.
 */
using System.Collections;
using UnityEngine;

public class GliderDummy : MonoBehaviour
{
    private int idx;

    /// <summary>
    /// Cached in Init, not Awake, so FlyForce, PauseForce and ResumeForce must not run before Init.
    /// </summary>
    Rigidbody rb;
    /// <summary>
    /// Cached in Awake; CoPlay reads the ghost's world position through it.
    /// </summary>
    Transform ts;

    /// <summary>
    /// Velocity saved by PauseForce and fed back as an impulse by ResumeForce.
    /// </summary>
    Vector3 preSpeed;
    Vector3 currentSpeed;

    GliderModelBase gliderModelBase;
    public GliderDummyAnimator gliderAnimator;

    public GameObject gliderModelBasePrefab;

    /// <summary>
    /// Parent of the model instance built in Init; Show toggles it.
    /// </summary>
    public GameObject anchor;

    void Awake()
    {
        ts = transform;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        
    }

    void LateUpdate()
    {
        
    }

    void Reset()
    {
        float x = Random.Range(-30f, -60f);
        float y = Random.Range(GameConsts.Glider_DefaultPosition.y * -2f, GameConsts.Glider_DefaultPosition.y * 4f);
        // Respawns 50 to 150 ahead of the player, or, in half the cases below, just 25 behind.
        float z = Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z + Random.Range(50f, 150f);

        // The int overload of Random.Range excludes its max, so it yields 0 to 9, and five of
        // those ten values are below 5.
        if (Random.Range(0, 10) < 5)
        {
            z = Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z - 25f;
        }

        transform.localPosition = new Vector3(x, y, z);
        transform.localRotation = Quaternion.identity;
        transform.localScale = GameConsts.Glider_DefaultScale;
        // A ghost respawned behind the player gets the fast impulse in FlyForce, so it overtakes
        // again.
        FlyForce();
    }

    /// <summary>
    /// Sets up the ghost with a random model, whose row in GameConsts.trailPos places its
    /// trails. idx fixes its starting z. Example: idx 3 starts at z = -100 + 3 * 50 = 50.
    /// </summary>
    public void Init(int _idx)
    {
        idx = _idx;

        rb = GetComponent<Rigidbody>();

        float x = Random.Range(-30f, -60f);
        float y = Random.Range(GameConsts.Glider_DefaultPosition.y * -2f, GameConsts.Glider_DefaultPosition.y * 4f);
        float z = -100f + (idx * 50f);

        transform.localPosition = new Vector3(x, y, z);
        transform.localRotation = Quaternion.identity;
        transform.localScale = GameConsts.Glider_DefaultScale;

        // Any model index from 0 to Glider_TotalCount - 1; it picks the prefab, the object name
        // and the trailPos row. Example: 7 loads glider_07.
        int rndIdx = Random.Range(0, GameConsts.Glider_TotalCount);

        GameObject instance = GameObject.Instantiate(gliderModelBasePrefab, anchor.transform);
        instance.name = "Glider_" + rndIdx.ToString("00");
        gliderModelBase = instance.GetComponent<GliderModelBase>();

        GameObject model = (GameObject)GameObject.Instantiate(Resources.Load("Prefabs/Glider/glider_" + rndIdx.ToString("00"), typeof(GameObject)));

        model.transform.parent = instance.transform;
        model.transform.localPosition = Vector3.zero;

        model.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
        model.transform.localScale = Vector3.one;

        MeshRenderer meshRenderer = model.GetComponentInChildren<MeshRenderer>();
        // Reading .material gives this renderer its own material copy, so the 30% alpha tint
        // changes only this ghost.
        meshRenderer.material.shader = Shader.Find("Unlit/Transparent Color");
        meshRenderer.material.color = new Color(1, 1, 1, 0.3f);
        meshRenderer.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
        meshRenderer.receiveShadows = false;

        Transform trail_anchor = gliderModelBase.trail.transform;

        GameObject trailPrefab = Resources.Load("Prefabs/Glider/GliderDummyTrail", typeof(GameObject)) as GameObject;

        for (int i = 0; i < 2; i++)
        {
            // A zero entry marks an unused trail slot, so each model gets zero, one or two trail
            // pairs.
            if (GameConsts.trailPos[rndIdx, i] != Vector3.zero)
            {
                GameObject trail = GameObject.Instantiate(trailPrefab);

                trail.transform.parent = trail_anchor;
                trail.transform.localPosition = Vector3.zero;
                trail.transform.localRotation = Quaternion.identity;
                trail.transform.localScale = Vector3.one;


                GliderTrail gliderTrail = trail.GetComponent<GliderTrail>();

                gliderTrail.right.transform.localPosition = new Vector3(GameConsts.trailPos[rndIdx, i].x, GameConsts.trailPos[rndIdx, i].y, GameConsts.trailPos[rndIdx, i].z);
                gliderTrail.right.transform.localRotation = Quaternion.identity;
                gliderTrail.right.transform.localScale = Vector3.one;

                // The left trail mirrors the right one across x.
                gliderTrail.left.transform.localPosition = new Vector3(-GameConsts.trailPos[rndIdx, i].x, GameConsts.trailPos[rndIdx, i].y, GameConsts.trailPos[rndIdx, i].z);
                gliderTrail.left.transform.localRotation = Quaternion.identity;
                gliderTrail.left.transform.localScale = Vector3.one;

                gliderTrail.SetShader(true);
            }
        }

        // Passing true also collects inactive trails; the whole set is switched off around
        // gliderAnimator.Init and back on after it.
        gliderModelBase.gliderTrail = gliderModelBase.trail.GetComponentsInChildren<GliderTrail>(true);
        gliderModelBase.SetTrail(false);

        gliderAnimator.Init();
        gliderModelBase.SetTrail(true);

        FlyForce();

        StartCoroutine(CoPlay());
    }

    IEnumerator CoPlay()
    {
        while (true)
        {
            float playerPos = Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z;

            // Window runs from 50 behind to 150 ahead of the player, and Reset puts the ghost back
            // inside it.
            if (ts.position.z < playerPos - 50f)
            {
                Reset();
            }
            else if (ts.position.z > playerPos + 150f)
            {
                Reset();
            }

            yield return new WaitForFixedUpdate();
        }
    }

    public void PositionReset(float distance)
    {
        // Moves the ghost back along local z by distance, then has the model base clear its
        // trails.
        transform.localPosition -= new Vector3(0f, 0f, distance);
        gliderModelBase.ClearTrail(true);
    }

    void FlyForce()
    {
        // Zeroes all motion first, so the impulse below sets the speed instead of adding to what
        // was left.
        rb.Sleep();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        rb.isKinematic = false;
        rb.useGravity = false;
        rb.drag = 0f;

        // Ghosts ahead get 2 to 5 and ghosts behind the player get 40 to 50. As an impulse, the
        // velocity change is that value divided by mass; for example, 45 on mass 1 gives 45 along
        // z.
        float y = 20f * Random.Range(0.1f, 0.25f);

        if (ts.position.z < Singleton<WindIsComing>.Instance.Scene.Glider.glider.transform.position.z)
        {
            y = 20f * Random.Range(2f, 2.5f);
        }

        rb.AddForce(new Vector3(0f, 0f, 1f * y), ForceMode.Impulse);
        gliderModelBase.ClearTrail(true);
    }

    public void PauseForce()
    {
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

        rb.AddForce(preSpeed, ForceMode.Impulse);

        currentSpeed = preSpeed / rb.mass;
    }

    public void Show(bool show)
    {
        // Toggles only anchor, the parent of the model.
        anchor.SetActive(show);
    }
}
