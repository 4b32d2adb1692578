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
}
