/*
 * Serves as a loading overlay whose collider doubles as an input gate. Show and HiddenShow enable
 * it, with or without the progress object, and Reset turns both off, so InputEnable is true only
 * after Reset. FadeIn and FadeOut block input, tween a widget's alpha over 0.2 seconds of unscaled
 * time, which still advances when timeScale is 0, then call Reset.
 */
using System.Collections;
using UnityEngine;

public class LoadingUI : MonoBehaviour
{
    public BoxCollider collider;
    public GameObject progress;

	void Start()
    {
	}
	
	void Update()
    {
	}

    public void Reset()
    {
        collider.enabled = false;
        progress.SetActive(false);
    }

    public void Show()
    {
        collider.enabled = true;
        progress.SetActive(true);
    }

    public void HiddenShow()
    {
        collider.enabled = true;
        progress.SetActive(false);
    }

    public bool InputEnable()
    {
        return ! collider.enabled;
    }

    public IEnumerator FadeIn(bool progress, UIWidget widget, GameObject obj = null)
    {
        if (progress)
        {
            Show();
        }
        else
        {
            HiddenShow();
        }

        widget.alpha = 0.0f;
        float time = 0.2f;
        while (time > 0)
        {
            time -= Time.unscaledDeltaTime;
            // Alpha follows 1 - time*5: it is 0 with 0.2 s left and 0.5 with 0.1 s left. It is set
            // to exactly 1 after the loop in case the last step overshoots.
            widget.alpha = 1.0f - time * 5.0f;
            yield return new WaitForEndOfFrame();
        }
        widget.alpha = 1.0f;

        if (obj != null)
        {
            obj.SetActive(true);
        }

        Reset();
    }

    public IEnumerator FadeOut(bool progress, UIWidget widget, GameObject obj = null)
    {
        if (progress)
        {
            Show();
        }
        else
        {
            HiddenShow();
        }

        // FadeOut hides obj before fading, whereas FadeIn shows it only after.
        if (obj != null)
        {
            obj.SetActive(false);
        }
        widget.alpha = 1.0f;
        float time = 0.2f;
        while (time > 0)
        {
            time -= Time.unscaledDeltaTime;
            widget.alpha = time * 5.0f;
            yield return new WaitForEndOfFrame();
        }
        widget.alpha = 0.0f;

        Reset();
    }
}
