// Stand-in for NGUI's UIWidget: a drawn UI element with a colour whose alpha, times the alpha of
// every widget and panel above it, says how visible it is.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    private Color widgetColor = new Color(1f, 1f, 1f, 1f);

    public Color color
    {
        get
        {
            return widgetColor;
        }
        set
        {
            widgetColor = value;
        }
    }

    public float alpha
    {
        get
        {
            return widgetColor.a;
        }
        set
        {
            widgetColor.a = value;
        }
    }

    // Own alpha times the alpha of each UIPanel on this object and of each UIWidget and UIPanel on
    // the objects above it.
    public float finalAlpha
    {
        get
        {
            float result = alpha;
            UIPanel ownPanel = GetComponent<UIPanel>();
            if (ownPanel != null)
            {
                result *= ownPanel.alpha;
            }
            Transform parent = transform.parent;
            while (parent != null)
            {
                UIWidget widget = parent.GetComponent<UIWidget>();
                if (widget != null)
                {
                    result *= widget.alpha;
                }
                UIPanel panel = parent.GetComponent<UIPanel>();
                if (panel != null)
                {
                    result *= panel.alpha;
                }
                parent = parent.parent;
            }
            return result;
        }
    }
}
