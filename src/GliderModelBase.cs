/*
 * Owns one glider model's trail container and the GliderTrail components under it, hiding the
 * container on Awake and letting callers toggle it. ClearTrail clears and hides each trail, then
 * reactivates them at once or after a 0.1 second delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GliderModelBase : MonoBehaviour
{
    public GameObject trail;
    public GliderTrail[] gliderTrail;

    void Awake()
    {
        Init();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Stops any pending delayed re-enable and leaves every trail cleared and active, so nothing
    /// depends on the stopped coroutine.
    /// </summary>
    void OnDisable()
    {
        StopAllCoroutines();
        for (var i = 0; i < gliderTrail.Length; i++)
        {
            gliderTrail[i].Clear();
            gliderTrail[i].gameObject.SetActive(true);
        }
    }

    void Init()
    {
        trail.SetActive(false);
    }

    public void SetTrail(bool show)
    {
        trail.SetActive(show);
    }

    public void ClearTrail(bool dummy)
    {
        for (var i = 0; i < gliderTrail.Length; i++)
        {
            gliderTrail[i].Clear();
            gliderTrail[i].gameObject.SetActive(false);
            // With dummy false and the managed glider active and enabled, re-enabling is delayed;
            // one coroutine starts per trail, and each re-enables all of them.
            if (dummy == false)
            {
                if (Singleton<WindIsComing>.Instance.Scene.Glider.glider.isActiveAndEnabled)
                {
                    StartCoroutine(CoClearTrail());
                }
                else
                {
                    gliderTrail[i].gameObject.SetActive(true);
                }
            }
            else
            {
                gliderTrail[i].gameObject.SetActive(true);
            }
        }
    }

    IEnumerator CoClearTrail()
    {
        yield return new WaitForSeconds(0.1f);
        for (var i = 0; i < gliderTrail.Length; i++)
        {
            gliderTrail[i].Clear();
            gliderTrail[i].gameObject.SetActive(true);
        }
    }
}
