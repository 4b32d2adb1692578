using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// NGUI sprite effect. BUTTON loops a pulse while enabled; GET_DIA plays once on request.
/// </summary>
public class Effects : MonoBehaviour {
  // enum
  public enum EFFECTS_TYPE {
    BUTTON,
    GET_DIA,
  }
  // private
  private UISprite sprite;
  private float loopdelay = 3f;
  private float duration = 1.5f;
  private Vector3 target_scale = new Vector3(1.2f, 1.2f, 1.2f);

  // public
  public float startdelay;
  public EFFECTS_TYPE type;

  /// <summary>
  /// Awake
  /// </summary>
  private void Awake() {
    sprite = GetComponent<UISprite>();
    // Hidden until an effect starts, so the sprite never shows at rest.
    sprite.enabled = false;
  }

  /// <summary>
  /// Start
  /// </summary>
  private void Start() {

  }

  /// <summary>
  /// OnDestroy
  /// </summary>
  private void OnDestroy() {

  }

  /// <summary>
  /// OnEnable
  /// </summary>
  void OnEnable() {
    // The button loop restarts on every enable; OnDisable stops it, so the loop never runs twice.
    if (type == EFFECTS_TYPE.BUTTON) {
      StartCoroutine(CoButtonEffect());
    }
  }

  /// <summary>
  /// OnDisable
  /// </summary>
  private void OnDisable() {
    StopAllCoroutines();
    sprite.alpha = 1f;
    transform.localScale = Vector3.one;
    sprite.enabled = false;
  }

  /// <summary>
  /// Update
  /// </summary>
  void Update() {

  }

  /// <summary>
  /// CoButtonEffect
  /// </summary>
  /// <returns></returns>
  private IEnumerator CoButtonEffect() {
    float alpha = 0f;
    // Realtime waits keep the pulse running while Time.timeScale is 0.
    yield return new WaitForSecondsRealtime(startdelay);
    while (true) {
      // Reset
      sprite.alpha = 1f;
      transform.localScale = Vector3.one;

      // Wait
      yield return new WaitForSecondsRealtime(loopdelay);

      // Effect
      float t = 0f;
      float start = Time.unscaledTime;
      sprite.enabled = true;
      // Lerp with a rising t reaches the target exactly once t hits 1, when duration real seconds
      // have passed.
      while (sprite.alpha != alpha || transform.localScale != target_scale) {
        t = (Time.unscaledTime - start) / duration;
        sprite.alpha = Mathf.Lerp(sprite.alpha, alpha, t);
        transform.localScale = Vector3.Lerp(transform.localScale, target_scale, t);
        yield return new WaitForSecondsRealtime(0.03f);
      }

      // End
      transform.localScale = new Vector3(target_scale.x, target_scale.y, target_scale.z);
      sprite.enabled = false;
    }
  }

  /// <summary>
  /// Play
  /// </summary>
  public void Play() {
    if (type == EFFECTS_TYPE.GET_DIA) {
      StartCoroutine(CoGetDiaEffect());
    }
  }

  /// <summary>
  /// GetDiaEffect
  /// </summary>
  public void GetDiaEffect() {
    StartCoroutine(CoGetDiaEffect());
  }

  /// <summary>
  /// CoGetDiaEffect
  /// </summary>
  /// <returns></returns>
  private IEnumerator CoGetDiaEffect() {
    float duration = 0.7f;
    float alpha = 0f;
    Vector3 scale = new Vector3(1.6f, 1.6f, 1.6f);

    float t = 0f;
    float start = Time.unscaledTime;
    sprite.enabled = true;
    // Fades out while growing to 1.6x over 0.7 real seconds, then restores alpha and scale for the
    // next play.
    while (sprite.alpha != alpha || transform.localScale != scale) {
      t = (Time.unscaledTime - start) / duration;
      sprite.alpha = Mathf.Lerp(sprite.alpha, alpha, t);
      transform.localScale = Vector3.Lerp(transform.localScale, scale, t);
      yield return new WaitForSecondsRealtime(0.03f);
    }

    // Set UI Setting
    sprite.alpha = 1f;
    transform.localScale = Vector3.one;
    sprite.enabled = false;
  }
}
