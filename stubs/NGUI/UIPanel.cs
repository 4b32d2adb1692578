// Stand-in for NGUI's UIPanel: groups the widgets below it; its alpha fades them all and its depth
// orders it among other panels.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
    private float panelAlpha = 1f;

    public float alpha
    {
        get
        {
            return panelAlpha;
        }
        set
        {
            panelAlpha = Mathf.Clamp01(value);
        }
    }

    public int depth = 0;
}
