/*
 * Spawns and tracks the scene's visual effects: background scenery, HUD effects, diamond pickup
 * effects, a timed opening effect and a set of glider dummies. Each effect is parented under a
 * camera-specific transform and put on a layer so the matching camera renders it. HUD and pickup
 * effects are recorded in fxEffects so Reset can destroy them together, and FixedUpdate drops
 * entries already destroyed elsewhere. Awake must run before any Set or Create call, because it
 * builds that list. Timed effects count unscaled time, so they keep running while Time.timeScale
 * is zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EffectManager : MonoBehaviour {
  // public
  public Camera gliderCamera;
  public Camera uiCamera;
  public Camera effectCamera;
  public Transform gliderHudPivot;
  public Transform uiHud;
  public Transform fxGliderCamera;
  public Transform fxEffectCamera;
  public Transform fxUICamera;

  public GameObject backGround;
  public GameObject sunshine;
  public GameObject start;
  public List<GliderDummy> gliderDummys;

  public GameConsts.BACKGROUND_EFFECT backgroundEffect;
  public GameObject[] BackGroundEffectPrefab;
  public GameConsts.HUD_EFFECT hudEffect;
  public GameObject[] HudEffectPrefab;

  public GameObject openEffectPrefab;
  public GameObject getDiaEffectPrefab;
  public GameObject getGiftEffectPrefab;

  // private
  private List<GameObject> fxEffects;

  /// <summary>
  /// Awake
  /// </summary>
  void Awake() {
    // Created in Awake rather than Start so that Set and Create calls made from other objects'
    // Start methods already find a list.
    fxEffects = new List<GameObject>();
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
  /// FixedUpdate
  /// </summary>
  private void FixedUpdate() {
    for (int i=0; i<fxEffects.Count; i++) {
      if (fxEffects[i] == null) {
        fxEffects.RemoveAt(i);
      }
    }
  }

  /// <summary>
  /// Init
  /// </summary>
  public void Init() {
    // A random background is picked first, then the dummies are created.
    SetBackGroundEffect(GameConsts.BACKGROUND_EFFECT.RANDOM);
    CreateGliderDummy();
  }

  /// <summary>
  /// Reset
  /// </summary>
  public void Reset() {
    for (int i=0; i<fxEffects.Count; i++) {
      Destroy(fxEffects[i].gameObject);
    }
    // Clearing after the loop leaves no stale references for FixedUpdate or a later Reset.
    fxEffects.Clear();
  }

  /// <summary>
  /// PositionInit
  /// </summary>
  public void PositionInit() {

  }

  /// <summary>
  /// PositionReset
  /// </summary>
  public void PositionReset(float distance) {
    // The same distance is passed to every dummy in list order.
    for (int i=0; i<gliderDummys.Count; i++) {
      gliderDummys[i].PositionReset(distance);
    }
  }

  /// <summary>
  /// CreateGliderDummy
  /// </summary>
  private void CreateGliderDummy() {
    // The prefab is loaded on each call, and each new dummy is appended to gliderDummys, so
    // calling Init twice doubles the dummies.
    GameObject prefab = Resources.Load("Prefabs/GliderDummy", typeof(GameObject)) as GameObject;
    for (int i=0; i<GameConsts.Glider_DummyCount; i++) {
      GameObject obj = Instantiate(prefab, transform);
      // The index is padded to two digits, for example i=3 gives "GliderDummy_03".
      obj.name = "GliderDummy_" + i.ToString("00");
      obj.transform.localPosition = Vector3.zero;
      obj.transform.localRotation = Quaternion.identity;
      obj.transform.localScale = Vector3.one;
      GliderDummy dummy = obj.GetComponent<GliderDummy>();
      gliderDummys.Add(dummy);
      // Init runs after the dummy is in the list, with its creation index.
      dummy.Init(i);
    }
  }

  /// <summary>
  /// SetHudEffect
  /// </summary>
  /// <param name="effect"></param>
  public void SetHudEffect(GameConsts.HUD_EFFECT effect) {
    hudEffect = effect;
    // The enum value is used directly as the array index, so HudEffectPrefab must be ordered like
    // HUD_EFFECT.
    GameObject obj = Instantiate(HudEffectPrefab[(int)effect], Vector3.zero, Quaternion.identity, uiHud.transform);
    obj.layer = (int)GameConsts.LAYER.UI;
    // The float Random.Range places x between 0 and -0.75 and y between 0.25 and 0.75, so effects
    // scatter over one region of the HUD.
    obj.transform.localPosition = new Vector3(
      Random.Range(0f, -0.75f),
      Random.Range(0.25f, 0.75f),
      0f);
    obj.transform.localRotation = Quaternion.identity;
    fxEffects.Add(obj);
  }

  /// <summary>
  /// SetBackGroundEffect
  /// </summary>
  /// <param name="effect"></param>
  public void SetBackGroundEffect(GameConsts.BACKGROUND_EFFECT effect) {
    backgroundEffect = effect;
    int idx = 0;
    if (effect == GameConsts.BACKGROUND_EFFECT.RANDOM) {
      // Integer Random.Range excludes the upper bound, so idx runs from 0 to Length, and the
      // RANDOM value is replaced by the chosen enum value.
      idx = Random.Range(0, BackGroundEffectPrefab.Length + 1);
      backgroundEffect = (GameConsts.BACKGROUND_EFFECT)idx;

    } else {
      idx = (int)effect;
      backgroundEffect = effect;
    }

    // Index 0 means no scenery; any other index k uses prefab k-1, so the array holds one fewer
    // entry than the non-random enum values.
    if (idx != 0) {
      // The scenery is parented under backGround and only its root object is moved to the FX
      // layer.
      GameObject obj = Instantiate(BackGroundEffectPrefab[(int)backgroundEffect-1], backGround.transform);
      obj.layer = (int)GameConsts.LAYER.FX;
    }
  }

  /// <summary>
  /// CreateEffect
  /// </summary>
  /// <param name="effect"></param>
  /// <param name="ts"></param>
  public void CreateEffect(GameConsts.FX_EFFECT effect, Transform ts) {
    switch (effect) {
      case GameConsts.FX_EFFECT.GET_DIA:
        // Only GET_DIA creates anything; the effect spawns at the world position of ts under
        // fxGliderCamera, is scaled 3x and is tracked so Reset removes it.
        GameObject obj = Instantiate(getDiaEffectPrefab, ts.position, Quaternion.identity, fxGliderCamera);
        obj.transform.localScale = new Vector3(3f, 3f, 3f);
        obj.layer = (int)GameConsts.LAYER.ITEM;
        fxEffects.Add(obj);
        break;
    }
  }

  /// <summary>
  /// CreateGetGiftEffect
  /// </summary>
  public IEnumerator CoCreateGetGiftEffect(int dia) {
    GameObject obj = Instantiate(getGiftEffectPrefab, fxEffectCamera);
    obj.transform.localScale = new Vector3(1f, 1f, 1f);
    obj.layer = (int)GameConsts.LAYER.FX;

    // Waits one real second, unaffected by timeScale, before the diamonds are credited.
    float elapsedTime = 0f;
    while (elapsedTime < 1f) {
      elapsedTime += Time.unscaledDeltaTime;
      yield return new WaitForEndOfFrame();
    }

    // The amount goes to the scene's Common.GetDia and to Data.SaveDia, and DataSave then persists
    // it, all after the delay.
    WindIsComing.Instance.Scene.Common.GetDia(dia);
    WindIsComing.Instance.Data.SaveDia(dia);
    WindIsComing.Instance.Data.DataSave();
  }

  /// <summary>
  /// OpenEffect
  /// </summary>
  /// <param name="pos"></param>
  public void OpenEffect(Vector3 pos, float second) {
    // This effect is not added to fxEffects, so Reset leaves it alone and CoOpenEffect destroys it
    // after second real seconds.
    GameObject obj = Instantiate(openEffectPrefab, pos, Quaternion.identity, fxUICamera);
    obj.transform.localScale = new Vector3(100f, 100f, 100f);
    obj.layer = (int)GameConsts.LAYER.UI;
    StartCoroutine(CoOpenEffect(obj, second));
  }
  private IEnumerator CoOpenEffect(GameObject obj, float second) {
    float elapsedTime = 0f;
    while (elapsedTime < second) {
      elapsedTime += Time.unscaledDeltaTime;
      yield return new WaitForEndOfFrame();
    }

    Destroy(obj);
  }
  /// <summary>
  /// ShowGliderDummy
  /// </summary>
  /// <param name="show"></param>
  public void ShowGliderDummy(bool show) {
    // CoTakeOff in GliderAnimator hides the dummies through this call and CoFlyStart shows them
    // again.
    for (int i=0; i<gliderDummys.Count; i++) {
      gliderDummys[i].Show(show);
    }
  }
}
